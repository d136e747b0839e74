/*
 * Menu root for the save-slot list. Each time it becomes active, it refreshes every child
 * SaveDataMenuItem from disk and moves the cursor to the first slot holding a non-auto save.
 */
using UnityEngine;

public class LoadMenuRoot : MenuRoot
{
    /// <summary>
    /// セーブデータ表示アイテム
    /// </summary>
    private SaveDataMenuItem[] _saveDataMenuItems;
    /// <summary>
    /// Child slots are looked up once on first access and cached; slots added later are not picked
    /// up.
    /// </summary>
    private SaveDataMenuItem[] SaveDataMenuItems
    {
        get
        {
            if (_saveDataMenuItems == null)
            {
                return _saveDataMenuItems = GetComponentsInChildren<SaveDataMenuItem>();
            }
            return _saveDataMenuItems;
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();

        for (int i = 0; i < SaveDataMenuItems.Length; i++)
        {
            SaveDataMenuItems[i].UpdateData();
        }

        //はじめからの場合
        Index = 1;
        // Index 1 stays when no manual slot has data.
        for (int i = 0; i < SaveDataMenuItems.Length; i++)
        {
            if (!SaveDataMenuItems[i].IsAutoSaveData && SaveDataMenuItems[i].DataExists)
            {
                Index = i;
                break;
            }
        }
    }
}
