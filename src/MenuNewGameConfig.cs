/*
 * Control-device step of a new game: the cursor index is cast directly to ControlDevice and stored
 * on LoadMenu, so the item order must match the enum order.
 */
using UnityEngine;

/// <summary>
/// 新しくゲームを始めるときに操作方法を選択するメニュー
/// </summary>
public class MenuNewGameConfig : MenuRoot
{
    [SerializeField]
    private LoadMenu LoadMenu;
    protected override void IndexSetting()
    {
        base.IndexSetting();
        LoadMenu.ControlDevice = (ControlDevice)_index;
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        LoadMenu.TextMeshKeyIcon.text = Localize.Get("LOADMENU_MESSAGE9", Local.OTHER);
    }
}
