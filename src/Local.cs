/// <summary>
/// Languages, in the order of Localize's constants and of the language menu rows. OTHER means
/// "the language selected now".
/// </summary>
public enum Local
{
    JP,
    EN,
    ZH_CN,
    ZH_TW,
    FR,
    DE,
    ES,
    KO,
    OTHER,
}
