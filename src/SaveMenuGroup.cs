/// <summary>
/// Save-slot menu that remembers the last chosen slot in GameManager.LoadDataNum. On entry it puts
/// the cursor at LoadDataNum + 1 and refreshes every child slot from disk. On decide it stores
/// Index - 1, so choosing index 2 stores 1.
/// </summary>
public class SaveMenuGroup : MenuRoot
{
    /// <summary>
    /// セーブデータ表示アイテム
    /// </summary>
    private SaveDataMenuItem[] _saveDataMenuItems;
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

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();

        Index = GameManager.LoadDataNum + 1;
        for (int i = 0; i < SaveDataMenuItems.Length; i++)
        {
            SaveDataMenuItems[i].UpdateData();
        }
    }

    public override void DecideItem()
    {
        base.DecideItem();
        GameManager.LoadDataNum = Index - 1;
    }
}
