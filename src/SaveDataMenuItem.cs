/*
 * One save-slot entry in the save and load menus, bound to a file name under SaveData. UpdateData
 * reads a file's play time, save time and party summary to fill the display, handling both newer
 * race/class/image-number keys and older stored sprite lists. SaveData writes the current game to
 * the slot and refreshes the display from SaveManager's party lists. The shared temporary/auto
 * entry rebinds to the temporary file whenever that file exists. LoadData hands the file name to
 * the parent LoadMenu.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SaveDataMenuItem : MonoBehaviour
{
    /// <summary>
    /// Save・Loadを行うSaveManager
    /// </summary>
    [SerializeField]
    private SaveManager saveManager;
    /// <summary>
    /// Reached through saveManager, so saveManager must be assigned before this is read.
    /// </summary>
    private RPGSceneManager RPGSceneManager { get { return saveManager.RPGSceneManager; } }
    /// <summary>
    /// セーブデータと紐づける変数
    /// </summary>
    [SerializeField]
    private string dataName;
    /// <summary>
    /// プレイヤーのスプライトを取得するためのBattleManager
    /// </summary>
    [SerializeField]
    private BattleManager battleManager;

    [SerializeField]
    private GameObject gameObjectExist;
    [SerializeField]
    private GameObject gameObjectEmpty;

    /// <summary>
    /// データがあるときのキャラクター一覧
    /// </summary>
    private SpriteRenderer[] playerSpriteList = new SpriteRenderer[5];
    [SerializeField]
    private List<PlayerParamMenu> playerParamMenus = new List<PlayerParamMenu>();
    [SerializeField]
    private TextMeshProUGUI emptyText;
    [SerializeField]
    private TextMeshProUGUI nowTimeText;
    [SerializeField]
    private TextMeshProUGUI playTimeText;

    [SerializeField]
    private MenuItem menuItem;

	/// <summary>
	/// セーブデータがあるかどうか
	/// </summary>
	private bool dataExists;
	/// <summary>
	/// Setting this switches between the filled and empty layouts and re-sets the empty-slot text
	/// each time.
	/// </summary>
	public bool DataExists
	{
		get { return dataExists; }
		set
		{
			dataExists = value;
            gameObjectExist.SetActive(value);
            gameObjectEmpty.SetActive(!value);
            //3語で固定：空きデータがありません
            emptyText.text = Localize.Get("MAINMENU_SAVE2", Local.OTHER);
        }
	}
    /// <summary>
    /// True only while bound to the auto-save file; once UpdateData rebinds to the temporary file,
    /// it is false.
    /// </summary>
    public bool IsAutoSaveData
	{
		get { return dataName == SaveManager.FILE_NAME_AUTO; }
	}

    private void UpdateParamMenus(List<Sprite> partySprite, List<string> partyName, List<int> partyLevel, DateTime now, double time)
	{
		// The label depends on the bound file; numbered slots pass their number from
		// SaveManager.DataNumber through StringWidthConverter.ConvertToFullWidth, e.g.
		// SaveFile2.es3 gives 2.
		if (dataName == SaveManager.FILE_NAME_TEMP)
		{
            // 2語かな：続きから
            menuItem.Text = Localize.Get("MAINMENU_SAVE4", Local.OTHER);
        }
		else if (dataName == SaveManager.FILE_NAME_AUTO)
		{
            // 2語かな：自動保存
            menuItem.Text = Localize.Get("MAINMENU_SAVE5", Local.OTHER);
        }
		else
		{
            // 2語かな：セーブデータ{num}
            menuItem.Text = Localize.Get("MAINMENU_SAVE3", Local.OTHER).Replace("{num}", StringWidthConverter.ConvertToFullWidth(saveManager.DataNumber(dataName).ToString()));
        }
        DataExists = true;

        //セーブデータのPTの画像を表示
        for (int i = 0; i < playerParamMenus.Count; i++)
        {
			// A row is shown only when all three lists reach index i and both sprite and name are
			// non-null, so empty party slots, stored with a null sprite and null name, are hidden.
			if (i < partySprite.Count && partySprite[i] != null && i < partyName.Count && partyName[i] != null && i < partyLevel.Count)
			{
                playerParamMenus[i].gameObject.SetActive(true);
                playerParamMenus[i].UpdateImage(partySprite[i], partyName[i], partyLevel[i]);
            }
			else
			{
                playerParamMenus[i].gameObject.SetActive(false);
            }

        }

        //日付
        switch (Localize.Local)
        {
                
            // The date format follows the current language, e.g. EN uses month-day-two-digit-year
            // and JP uses year/month/day; languages not listed fall back to the JP format.
            case Local.JP:
                nowTimeText.text = now.ToString("yyyy/MM/dd HH:mm");
                break;

            case Local.EN:
                nowTimeText.text = now.ToString("M-d-yy HH:mm");
                break;
            case Local.ZH_CN:
                nowTimeText.text = now.ToString("yyyy-MM-dd HH:mm");
                break;
            case Local.ZH_TW:
                nowTimeText.text = now.ToString("yyyy/M/d HH:mm");
                break;

            case Local.FR:
                nowTimeText.text = now.ToString("dd/MM/yyyy  HH:mm");
                break;

            case Local.DE:
                nowTimeText.text = now.ToString("dd.MM.yyyy HH:mm");
                break;

            case Local.ES:
                nowTimeText.text = now.ToString("dd/MM/yyyy  HH:mm");
                break;

            case Local.KO:
                nowTimeText.text = now.ToString("yyyy-MM-dd  HH:mm");
                break;


            default:
                nowTimeText.text = now.ToString("yyyy/MM/dd HH:mm");
                break;
        }
        // The localized label goes on a second line under the date.
        nowTimeText.text += "\r\n" + Localize.Get("MAINMENU_TIME", Local.OTHER);

        // Play-time text comes from GameManager.TimeCounter2Text.
        playTimeText.text =  GameManager.TimeCounter2Text(time);
    }

    /// <summary>
    /// セーブデータにセーブする
    /// </summary>
    public void SaveData()
	{
        // The party lists must be rebuilt before SaveDataAll, which writes them as the slot's
        // summary keys; the display is then refreshed from those same lists.
        saveManager.SetSaveDataSprite();
        saveManager.SaveDataAll(dataName);
        // Uses GameManager.LastSaveTime, which SaveDataAll has just set to the current time.
        UpdateParamMenus(saveManager.PartySprite, saveManager.PartyName, saveManager.PartyLevel, GameManager.LastSaveTime, GameManager.TimeCounter);
    }

    /// <summary>
    /// ロードを要請する
    /// </summary>
    public void LoadData()
	{
		// Empty slots ignore the request; the parent LoadMenu decides whether to load now or ask
		// first.
		if (DataExists)
		{
            LoadMenu loadMenu = GetComponentInParent<LoadMenu>();
            loadMenu.SelectData(dataName);
        }
    }

    /// <summary>
    /// データがあるか調べてTextを変更する
    /// </summary>
    public void UpdateData()
	{
        string fileName = "SaveData/" + dataName;
        // The temporary and auto files share one entry: it binds to the temporary file if that
        // exists, otherwise to the auto-save file.
        if (dataName == SaveManager.FILE_NAME_TEMP || dataName == SaveManager.FILE_NAME_AUTO)
		{
			if (ES3.FileExists("SaveData/" + SaveManager.FILE_NAME_TEMP))
			{
                dataName = SaveManager.FILE_NAME_TEMP;
                fileName = "SaveData/" + dataName;
                // 2語かな：続きから
                menuItem.Text = Localize.Get("MAINMENU_SAVE4", Local.OTHER);
            }
            else
			{
                dataName = SaveManager.FILE_NAME_AUTO;
                fileName = "SaveData/" + dataName;
                // 2語かな：自動保存
                menuItem.Text = Localize.Get("MAINMENU_SAVE5", Local.OTHER);
            }
        }
		else
		{
            // 2語かな：セーブデータ{num}
            menuItem.Text = Localize.Get("MAINMENU_SAVE3", Local.OTHER).Replace("{num}", StringWidthConverter.ConvertToFullWidth(saveManager.DataNumber(dataName).ToString()));
        }

        // Missing time keys fall back to DateTime.MinValue and 0, so a file without them still
        // shows as filled.
        if (ES3.FileExists(fileName))
        {
            DateTime lastSaveTime = DateTime.MinValue;
            double timeCounter = 0;
            if (ES3.KeyExists("TimeCounterKey", fileName))
			{
                timeCounter = ES3.Load<double>("TimeCounterKey", fileName);
            }

            if (ES3.KeyExists("LastSaveTimeKey", fileName))
			{
                lastSaveTime = ES3.Load<DateTime>("LastSaveTimeKey", fileName);
            }

            // Newer files store race, class and image number, from which each battle sprite is
            // rebuilt; level 0 marks an empty party slot and gives a null sprite, which
            // UpdateParamMenus hides.
            if (ES3.KeyExists("PartyImageNumKey", fileName)
                 && ES3.KeyExists("PartyRaceKey", fileName)
                 && ES3.KeyExists("PartyClassKey", fileName)
                 && ES3.KeyExists("PartyNameKey", fileName)
                 && ES3.KeyExists("PartyLevelKey", fileName))
			{
                 List<string> partyName = ES3.Load<List<string>>("PartyNameKey", fileName);
                 List<int> partyLevel = ES3.Load<List<int>>("PartyLevelKey", fileName);
                 List<int> partyImageNum = ES3.Load<List<int>>("PartyImageNumKey", fileName);
                 List<Race> partyRace = ES3.Load<List<Race>>("PartyRaceKey", fileName);
                 List<ClassJob> partyClass = ES3.Load<List<ClassJob>>("PartyClassKey", fileName);
                 List<Sprite> partySprite = new List<Sprite>();

                 // The loop length comes from the current BattleManager party, not from the loaded
                 // lists, so each loaded list needs at least that many entries.
                 for (int i = 0; i < battleManager.Party.Length; i++)
                 {
                     if (partyLevel[i] == 0)
                     {
                         partySprite.Add(null);
                     }
                     else
                     {
                         partySprite.Add(RPGSceneManager.PlayerImageManager.GetBattleImage(partyRace[i], partyClass[i], partyImageNum[i]));
                     }
                 } 
                UpdateParamMenus(partySprite, partyName, partyLevel, lastSaveTime, timeCounter);
            }
            else if (ES3.KeyExists("PartySpriteKey", fileName)
                && ES3.KeyExists("PartyNameKey", fileName)
                && ES3.KeyExists("PartyLevelKey", fileName))
            {
                //アップデートより前のセーブデータ：適用されたアップデート0.3
                UpdateParamMenus(ES3.Load<List<Sprite>>("PartySpriteKey", fileName), ES3.Load<List<string>>("PartyNameKey", fileName), ES3.Load<List<int>>("PartyLevelKey", fileName), lastSaveTime, timeCounter);
            }
            // Set even when neither key set is present; the slot is then selectable but keeps
            // whatever party rows it showed before.
            DataExists = true;
        }
		else
		{
            DataExists = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
