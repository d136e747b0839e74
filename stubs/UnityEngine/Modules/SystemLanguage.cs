// Stand-in for UnityEngine's SystemLanguage (engine not available here): the languages the code tests for.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        French,
        German,
        Japanese,
        Korean,
        ChineseSimplified,
        ChineseTraditional,
    }
}
