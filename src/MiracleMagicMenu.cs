/// <summary>
/// ミラクル魔法の表示
/// </summary>
public class MiracleMagicMenu : Menu
{
    /// <summary>
    /// 選択中か
    /// </summary>
    public bool IsSelecting;
    /// <summary>
    /// 選択した魔法番目
    /// </summary>
    public int SelectNumber;

    public override void Open()
    {
        base.Open();
        IsSelecting = true;
    }

    /// <summary>
    /// 最初に押した魔法番目をとっておく
    /// </summary>
    public void SetSelectNumber()
    {
        // The chosen index is read from the first menu root only.
        SelectNumber = FirstMenuRoot.Index;
        IsSelecting = false;
        Close();
    }
}
