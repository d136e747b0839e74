/*
 * Difficulty step of a new game: cursor index 0 stores normal mode and index 1 stores easy mode on
 * LoadMenu, and the selected item is pointed at the name input's first menu root.
 */
using UnityEngine;

/// <summary>
/// 新しくゲームを始めるときに難易度を選択するメニュー
/// </summary>
public class MenuNewGameEasyMode : MenuRoot
{
    [SerializeField]
    private LoadMenu LoadMenu;
    protected override void IndexSetting()
    {
        base.IndexSetting();
        CurrentItem.MoveTargetObj = LoadMenu.NameInputUI.MenuRootFirst;
        // Indexes other than 0 and 1 leave IsEasyMode unchanged.
        if (_index == 0)
		{
            LoadMenu.IsEasyMode = false;
        }
        else if(_index == 1)
		{
            LoadMenu.IsEasyMode = true;
        }
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        LoadMenu.TextMeshKeyIcon.text = Localize.Get("LOADMENU_MESSAGE10", Local.OTHER);
    }
}
