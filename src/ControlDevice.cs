/// <summary>
/// Input device, in the order of the config menu's choices; the values index the key icon lists.
/// </summary>
public enum ControlDevice
{
    GamePad,
    キーボード,
    ＷＡＳＤキー,
}
