/// <summary>
/// ミラクル魔法ウィンドウのメニューカーソルの移動
/// </summary>
public class MiracleMagicMenuRoot : MenuRoot
{
    public override void InputCancel()
    {
        //ミラクル魔法リザルトを飛ばすため何もしない
    }
}
