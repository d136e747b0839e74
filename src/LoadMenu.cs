/*
 * Runs the title-screen load menu. It reopens the menu until a save slot or a new game is chosen,
 * loads or creates the game state through SaveManager, and closes the menu after a map change. A
 * new game goes through three steps: control device, difficulty and name entry. Each step updates
 * the key-icon hint text, and sibling menu roots write ControlDevice and IsEasyMode here before
 * SetNewGameConfig and SetEasyMode copy them out. isSelectedData links the OpenLoadMenu loop to
 * CloseLoadMenu. The window-size options only store a pending size, which is applied when
 * ChangeScreenSize reloads the Title scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadMenu : Menu
{
    [SerializeField]
    private SaveManager saveManager;
    [SerializeField]
    private ConfigManager ConfigManager;
    [SerializeField]
    private MapChange MapChange;

    /// <summary>
    /// Save file name chosen in SelectData and read by DataLoad, which can run later than
    /// SelectData when a temporary save exists.
    /// </summary>
    private string dataName;
    /// <summary>
    /// Pending window size set by the SetSize methods; nothing on screen changes until
    /// ChangeScreenSize.
    /// </summary>
    private int screenWidth;
    private int screenHeight;
    /// <summary>
    /// When true, ChangeScreenSize ignores the stored width and height.
    /// </summary>
    private bool isFullScreen;
    /// <summary>
    /// タイトル画面BGM
    /// </summary>
    [SerializeField]
    private AudioClip loopBGM;
    /// <summary>
    /// Written by MenuNewGameConfig as the cursor moves; SetNewGameConfig copies it into
    /// ConfigManager.
    /// </summary>
    public ControlDevice ControlDevice;
    /// <summary>
    /// コントロール方式の案内
    /// </summary>
    public TextMeshKeyIcon TextMeshKeyIcon;
    /// <summary>
    /// イージーモードかどうか
    /// </summary>
    public bool IsEasyMode;
    /// <summary>
    /// データを選択したかどうか
    /// </summary>
    private bool isSelectedData;
    public NameInputUI NameInputUI;
    /// <summary>
    /// 新規ゲームを開始したか
    /// </summary>
    private bool isStartNewGame;

    /// <summary>
    /// Overrides the base Awake with an empty body and does not call base, so the base Awake logic
    /// is not run for this menu.
    /// </summary>
    protected override void Awake()
	{
        
	}

    [SerializeField]
    private TextMeshProUGUI versionText;

    private void Start()
	{
        // Builds a two-line label; for example, on Steam in early access the first line is "For
        // Steam Early Access Version" and the second is "ver " plus the application version.
        versionText.text = "For " + GameManager.Platform.ToString();
		if (GameManager.IsTrial)
		{
            versionText.text += " Demo Version";
        }
        else if (GameManager.IsEarlyAccess)
		{
            versionText.text += " Early Access Version";
        }
        versionText.text += "\r\nver " + Application.version;

        // Pre-fills name entry with the localized default character name.
        NameInputUI.CharaName = Localize.Get("CHARA_NAME1", Local.OTHER);
        // Off Steam, menu item 3 is disabled by clearing its move target and greying its text to
        // 117/255; FirstMenuRoot needs at least four items here.
        if (GameManager.Platform != Platform.Steam)
		{
            FirstMenuRoot.MenuItems[3].MoveTargetObj = null;
            FirstMenuRoot.MenuItems[3].TextObj.color = new Color(117 / 255f, 117 / 255f, 117 / 255f, 1);
        }
    }
    
    /// <summary>
    /// セーブデータを読み込んでゲームを開始する
    /// </summary>
    public IEnumerator OpenLoadMenu()
    {
        AudioManager.PlayBgm(loopBGM);
        isSelectedData = false;
        // Each time OpenMenuCo finishes without a selection, the menu opens again; the loop ends
        // only after CloseLoadMenu sets isSelectedData.
        while (!isSelectedData)
        {
            yield return OpenMenuCo();
        }
    }

    private IEnumerator CloseLoadMenu()
	{
        // Waits for the map change to finish before marking the selection and closing, so input
        // comes back only once the map is up.
        yield return MapChange.ChangeMapCo("");
        isSelectedData = true;
        Close();
        PlayerInputManager.IsInputEnable = true;
    }

    public void DataLoad()
	{
        // Input is disabled and the title BGM is stopped before loading; CloseLoadMenu turns input
        // back on.
        PlayerInputManager.IsInputEnable = false;
        AudioManager.DestroyBgm();

        //データの読み込み
        saveManager.LoadDataAll(dataName);
        
        StartCoroutine(CloseLoadMenu());
    }

    /// <summary>
    /// データを読み込んでタウンに移動する
    /// </summary>
    /// <param name="data"></param>
    public void SelectData(string data)
	{
        dataName = data;
        // If a temporary save exists and a different slot was picked, the choice goes through
        // DecideNext on the current menu instead of loading at once. Picking the temporary file
        // itself, or having no temporary file, loads immediately.
        if (ES3.FileExists("SaveData/" + SaveManager.FILE_NAME_TEMP) && dataName != SaveManager.FILE_NAME_TEMP)
        {
            StartCoroutine(DecideNext(CurrentMenuObj));
        }
        else
        {
            DataLoad();
        }
    }

    /// <summary>
    /// ゲームを終了する
    /// </summary>
    public void QuitGame()
	{
        Application.Quit();
	}

    public void ChangeScreenSize()
	{
        // Full screen only sets Screen.fullScreen and keeps the current resolution; otherwise the
        // stored size is applied in windowed mode, and both paths then reload Title.
        if (isFullScreen)
		{
            Screen.fullScreen = true;
        }
		else
		{
            Screen.SetResolution(screenWidth, screenHeight, isFullScreen);
        }
        SceneManager.LoadScene("Title");
    }

    /// <summary>
    /// Each SetSize method stores a 16:9 windowed size, e.g. SetSizeM gives 960x540.
    /// </summary>
    public void SetSizeS()
	{
        screenWidth = 480;
        screenHeight = 270;
        isFullScreen = false;
	}

    public void SetSizeM()
    {
        screenWidth = 960;
        screenHeight = 540;
        isFullScreen = false;
    }

    public void SetSizeL()
    {
        screenWidth = 1440;
        screenHeight = 810;
        isFullScreen = false;
    }

    public void SetSizeLL()
    {
        screenWidth = 1920;
        screenHeight = 1080;
        isFullScreen = false;
    }

    /// <summary>
    /// Leaves the stored width and height as they are, since ChangeScreenSize does not read them in
    /// this case.
    /// </summary>
    public void SetSizeFull()
	{
        isFullScreen = true;
    }

    /// <summary>
    /// 初めからはじめる　名前入力前
    /// </summary>
    public void SelectNewGame()
    {
        TextMeshKeyIcon.text = Localize.Get("LOADMENU_MESSAGE9", Local.OTHER);
        AudioManager.PlayDecideSE();
    }

    /// <summary>
    /// 初めからはじめる　操作選択後
    /// </summary>
    public void SetNewGameConfig()
    {
        // Config is reset before the chosen device is applied, so a new game starts from default
        // settings plus that device.
        ConfigManager.ResetConfig();
        ConfigManager.ControlDevice = ControlDevice;
        TextMeshKeyIcon.text = Localize.Get("LOADMENU_MESSAGE10", Local.OTHER);
        AudioManager.PlayDecideSE();
    }

    /// <summary>
    /// 初めからはじめる　難易度選択後
    /// </summary>
    public void SetEasyMode()
    {
        // Copies the difficulty chosen in MenuNewGameEasyMode into the global flag.
        GameManager.IsEasyMode = IsEasyMode;

        // Moves to the current item's target, which MenuNewGameEasyMode sets to the name input
        // root.
        NextMenuRoot(CurrentMenuObj, CurrentMenuObj.CurrentItem.MoveTargetObj);
        TextMeshKeyIcon.text = Localize.Get("LOADMENU_MESSAGE11", Local.OTHER);
        AudioManager.PlayDecideSE();

        // Resets the name field and clears isStartNewGame, so NewGame can start the game once from
        // this name entry.
        NameInputUI.CharaName = Localize.Get("CHARA_NAME1", Local.OTHER);
        isStartNewGame = false;
    }

    /// <summary>
    /// 初めからはじめる　名前入力後
    /// </summary>
    public void NewGame()
    {
        //イージーモードを除いて規定文字数以上の時
        if (NameInputUI.IsEnableNext && !isStartNewGame)
        {
            // Set before the coroutine starts, so further confirms during the one-second wait are
            // ignored.
            isStartNewGame = true;
            // SaveManager.NewGame resets flags, map, party, items and counters, and puts the named
            // character in party slot 0.
            saveManager.NewGame(NameInputUI.CharaName);
            StartCoroutine(NewGameCo());
        }
    }

    /// <summary>
    /// 新規ゲーム開始
    /// </summary>
    /// <returns></returns>
    private IEnumerator NewGameCo()
    {
        AudioManager.PlayDecideLargeSE();

        // Lets the decide sound play for a second before the BGM is cut and the map change begins.
        yield return new WaitForSeconds(1f);

        AudioManager.DestroyBgm();
        StartCoroutine(CloseLoadMenu());
    }

    public void OnClickLanguage()
	{
        // Only plays a sound: decide on Steam, cancel elsewhere; no setting changes here.
        if (GameManager.Platform == Platform.Steam)
        {
            AudioManager.PlayDecideSE();
        }
        else
		{
            AudioManager.PlayCancelSE();
        }
    }
}
