/*
 * Drives the dungeon scene from one coroutine started in Start. It opens the load menu,
 * initializes the scene, then loops forever between town and dungeon. Each dungeon pass handles
 * movement, NPC moves, the Cancel shortcut display with its quick-tap field skill, and the menu,
 * inspect, map and party-cursor keys, frame by frame, until InDungeon turns false (for example
 * through Zenmetsu). ExitDungeon and an autosave follow. Menu actions hand back coroutines through
 * EndMenuCroutine, and these run after the main menu closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// RPGGameSceneの制御クラス
/// 依存関係は保ちすぎると逆に可読性が悪くなる？
/// IDではなく直接名指しで参照させるようにしている
/// </summary>
public class RPGSceneManager : MonoBehaviour
{
    public static readonly string INPUT_MOVE = "Move";
    public static readonly string INPUT_DECIDE = "Decide";
    public static readonly string INPUT_CANCEL = "Cancel";
    public static readonly string INPUT_MENU = "Menu";
    public static readonly string INPUT_LOOK = "Look";
    public static readonly string INPUT_LEFT = "Left";
    public static readonly string INPUT_RIGHT = "Right";
    public GameObject CanvasObj;
    public GameObject CanvasScreenObj;

    public EventFlag EventFlag;
    //プレイヤーオブジェクトへの参照
    public Player Player;
    //マップのセッティングへの参照
    public MapManager MapManager;
    //マップ切り替えの情報参照
    public MapChange MapChange;
    //イベントメッセージへの参照
    public MessageWindow MessageWindow;
    //メッセージボックスへの参照
    public MessageBox MessageBox;
    //メインメニューへの参照
    public MainMenu MainMenu;
    //バトルへの参照
    public BattleSystem BattleSystem;
    //サブメニューへの参照
    public SubMenu SubMenu;
    //プリセットキャラクター情報の参照
    public PresetCharacters PresetCharacters;
    //名前入力UIとメニューの参照
    public NameSetting NameSetting;
    //モンスター図鑑情報への参照
    public MonsterIndex MonsterIndex;
    //セーブマネージャーの参照
    public SaveManager SaveManager;
    //街マネージャーへの参照
    public Town Town;
    //バトルマネージャーへの参照
    public BattleManager BattleManager;
    //ダンジョンマップへの参照
    public DungeonMap DungeonMap;
    //フェードイン・アウトの効果演出
    public Flash Flash;
    //マジックスロットへの参照
    public MagicManager MagicManager;
    //プレイヤー画像取得API
    public PlayerImageManager PlayerImageManager;
    //開幕にロード可能なシーン一覧の取得
    [SerializeField]
    private LoadMenu LoadMenu;
    //ショートカットのコマンドマネージャー
    public ShortCutCommand ShortCutCommand;
    //モンスター図鑑ページの取得
    public MonsterIndexPage MonsterIndexPage;
    //荷物図鑑ページの取得
    public ItemIndex ItemIndex;
    //イージーモード表示オブジェクトの参照
    [SerializeField]
    private GameObject easyModeObj;
    //スキルマネージャーの参照
    public SkillManager SkillManager;
    //初期パラメータマネージャーの参照
    public InitParameterManager InitParameterManager;
    //ポップアップエフェクトへの参照
    public PopupEffectManager PopupEffectManager;

    //アクティブなマップを取得する
    public Map ActiveMap { get => MapManager.ActiveMap; }
    public CharaMake CharaMake { get => Town.Guild.CharaMake; }

    /// <summary>
    /// Set by menu actions to run a coroutine after the main menu closes. Each one set in the same
    /// menu visit runs after those set before it. The main loop runs them and then resets to the dummy.
    /// </summary>
    public IEnumerator EndMenuCroutine
    {
        set
        {
            // Setting A, B and then C gives EndMenuCroutines(EndMenuCroutines(A, B), C), which
            // runs A, B, C in order. The first assignment replaces the dummy, so the dummy's
            // cancel sound plays only when nothing was queued.
            enumerator = isEndMenuCroutineSet ? EndMenuCroutines(enumerator, value) : value;
            isEndMenuCroutineSet = true;
        }
    }
    private bool isEndMenuCroutineSet;

    /// <summary>
    /// Yielding an IEnumerator inside a Unity coroutine runs it to the end before continuing, so
    /// next starts only after first has finished.
    /// </summary>
    IEnumerator EndMenuCroutines(IEnumerator first, IEnumerator next)
    {
        yield return first;
        yield return next;
    }

    //先頭のキャラクター名の取得
    public string TopCharacterName { get => SubMenu.TopCharacter.CharaName; }
    //先頭キャラクターの配列番号
    public int TopCharacterNum { get => SubMenu.PartyNum; }

    //ダンジョン開始中か
    public bool InDungeon;

    /// <summary>
    /// Move and raw input from the previous InputAxis call, used to resolve diagonal input.
    /// </summary>
    private Vector3Int oldMove;
    private Vector3Int oldInputXY;

    private Coroutine _someCoroutine;


    void Start()
    {

        // All scene flow lives in this coroutine; Update is empty.
        StartCoroutine(RPGSceneCoroutine());

    }

    void Update()
    {
    }

    private void InitializeScene()
    {
        easyModeObj.SetActive(GameManager.IsEasyMode);
        ItemIndex.Reflesh();
    }


    IEnumerator RPGSceneCoroutine()
    {
        // Gives the pending slot a value before anything yields it.
        enumerator = DummyCoroutine();

        //ロード後のシーン初期化と必要なgameObjectのアクティブ化
        yield return LoadMenu.OpenLoadMenu();
        InitializeScene();
        //ダンジョン探索のGameLoop
        while (true)
        {
            //プレイヤーを街で初期化
            if (!InDungeon)
            {
                // Skipped when InDungeon is already true at the top of the loop. Otherwise this
                // resets the start position and floor, runs the town until it returns, and then
                // enters the dungeon.
                Player.SetStartPos();
                MapManager.Floor = 1;
                yield return Town.InTownCo();
                yield return EnterInDungeon();
                // Closed here because EnterInDungeon closes it itself only on the insert-movie
                // path.
                Town.TownMenu.Close();
            }
            SubMenu.InitSubMenu();
            BattleManager.SetExpPlayer();

            //ダンジョン中ゲームループ
            while (InDungeon)
            {
                if (PlayerInputManager.IsInputEnable)
                {
                    // Movement is read before the frame wait, and only while input is enabled.
                    InputAxis();
                }

                yield return null;

                //プレイヤーが移動が終了したら、NPCも移動する
                if (!Player.IsMoving)
                {
                    ActiveMap.MoveNPC();
                }

                bool isUseSkill = false;
                float timePushCancel = 0;
                // A Cancel tap starts the shortcut display without waiting for it and marks a
                // possible quick skill use. isEnableSkillKey is false while MashCancelCo runs.
                if (PlayerInputManager.CancelTriggered && !Player.IsMoving && isEnableSkillKey)
                {
                    Player.StopAnimation();

                    isUseSkill = true;
                    StartCoroutine(ShortCutCommand.OpenCo());
                }
                // While Cancel stays held, a direction picks a shortcut command. x is tested
                // before y, each against 0.4, and each branch clears isUseSkill. A direction
                // already held on the first pass, while timePushCancel is still 0, leaves the loop
                // with no command.
                while (PlayerInputManager.CancelIsPressed && !Player.IsMoving && isEnableSkillKey)
                {
                    Vector2 inputKeyDirectionTemp = PlayerInputManager.InputKeyDirection;
                    //ショートカットキーを表示中に、方向キーを入力するとコマンド実行
                    if (timePushCancel == 0 && inputKeyDirectionTemp != Vector2.zero)
                    {
                        break;
                    }

                    if (inputKeyDirectionTemp.x > 0.4f)
                    {
                        Player.StopAnimation();
                        yield return ShortCutCommand.InputUseCommandCo();
                        isUseSkill = false;
                        break;
                    }
                    else if (inputKeyDirectionTemp.x < -0.4f)
                    {
                        Player.StopAnimation();
                        yield return ShortCutCommand.InputLightCo();
                        isUseSkill = false;
                        break;
                    }
                    else if (inputKeyDirectionTemp.y > 0.4f)
                    {
                        Player.StopAnimation();
                        yield return ShortCutCommand.InputMappingCo();
                        isUseSkill = false;
                        break;
                    }
                    else if (inputKeyDirectionTemp.y < -0.4f)
                    {
                        Player.StopAnimation();
                        yield return ShortCutCommand.InputSetCommandCo();
                        isUseSkill = false;
                        break;
                    }

                    yield return null;
                    timePushCancel += Time.deltaTime;
                }

                // A quick tap runs the selected member's race or class field action. Releasing
                // after 0.1 s gives 0.1 < 0.25 and runs it, while a 0.3 s hold runs nothing beyond
                // the shortcut display.
                if (isUseSkill && timePushCancel < 0.25f)
                {
                    if (SubMenu.IsSelectedRaceSkill)
                    {
                        yield return SubMenu.BattlePlayer.BattleParameter.RaceCommand.FieldAction(this, SubMenu.PartyNum);
                    }
                    else
                    {
                        yield return SubMenu.BattlePlayer.BattleParameter.ClassCommand.FieldAction(this, SubMenu.PartyNum);
                    }
                }

                // At most one of these keys is handled per frame, checked in this order, and none
                // while the player is mid-move.
                if (PlayerInputManager.MenuTriggered && !Player.IsMoving)
                {
                    MapManager.UpdatePosNPC();
                    yield return MainMenu.OpenMenuCo();

                    SubMenu.ResetSubMenu();

                    // Runs the actions queued through EndMenuCroutine, or only the dummy's cancel
                    // sound. The slot and flag are then reset for the next menu visit.
                    yield return enumerator;
                    enumerator = DummyCoroutine();
                    isEndMenuCroutineSet = false;
                    // Blocks the Cancel shortcut for a short time so that Cancel presses made
                    // right after the menu closes do not open it.
                    StartCoroutine(MashCancelCo());
                    yield return null;
                }
                else if (PlayerInputManager.DecideTriggered && !Player.IsMoving)
                {
                    Player.StopAnimation();
                    yield return MapManager.InspectFront(Player);
                }
                else if (PlayerInputManager.LookTriggered && !Player.IsMoving)
                {
                    yield return DungeonMap.OpenMap(MapManager, false);
                }
                else if (PlayerInputManager.RightTriggered && !Player.IsMoving)
                {
                    yield return SubMenu.CurorMove(true);
                }
                else if (PlayerInputManager.LeftTriggered && !Player.IsMoving)
                {
                    yield return SubMenu.CurorMove(false);

                }
            }

            yield return ExitDungeon();

            // After BattleManager.IsZenmetsu, the main character, if still assigned, comes back
            // with normal condition and full HP.
            if (BattleManager.IsZenmetsu)
            {
                //リーダーが死に始めの街に帰った時にFalseになる
                if (BattleManager.MainCharacter != null)
                {
                    BattleManager.MainCharacter.BattleParameter.Condition = Condition.ふつう;
                    BattleManager.MainCharacter.BattleParameter.HP = BattleManager.MainCharacter.BattleParameter.MaxHP;
                }
            }
            // Runs after every dungeon pass, before the next town phase.
            SaveManager.AutoSave();
        }

    }

    //初期値を入れるための仕方のないダミー
    //続行以外の行動を選んだ時に戻り値にして、待ちのループを解消する
    private IEnumerator enumerator;
    /// <summary>
    /// ExitDungeon checks this to skip the return text and sound, then clears it.
    /// </summary>
    public bool IsEnding;

    [SerializeField]
    private AudioClip returnME;


    /// <summary>
    /// Default pending coroutine: it only plays the cancel sound.
    /// </summary>
    IEnumerator DummyCoroutine()
    {
        AudioManager.PlayCancelSE();
        yield break;
    }


    /// <summary>
    /// Keeps isEnableSkillKey false until input is disabled, Cancel goes untouched for more than
    /// 0.4 s, or a third new Cancel press arrives (count &gt; 2). Holding Cancel resets the timer
    /// without counting, so a long hold keeps the shortcut blocked.
    /// </summary>
    IEnumerator MashCancelCo()
    {
        isEnableSkillKey = false;
        float timeNotCancel = 0f;
        int count = 0;   
        while (true)
        {
            if (!PlayerInputManager.IsInputEnable)
            {
                break;
            }
            if (PlayerInputManager.CancelTriggered)
            {
                count++;
                timeNotCancel = 0;
            }
            else if (PlayerInputManager.CancelIsPressed)
            {
                timeNotCancel = 0;
            }
            else
            {
                timeNotCancel += Time.deltaTime;
            }
            if (timeNotCancel > 0.4f || count > 2)
            {
                break;
            }
            yield return null;

        }
        isEnableSkillKey = true;
    }

    private bool isEnableSkillKey = true;

    /// <summary>
    /// 方向キー入力取得の処理
    /// </summary>
    private void InputAxis()
    {
        // Turns the stick into whole steps with a 0.4 dead zone. A diagonal keeps the previous
        // move if the previous input was a diagonal or a single direction; from rest it takes x
        // only. Example: up-right pressed from rest moves (1, 0, 0) and keeps that while held,
        // while holding up and then adding right keeps (0, 1, 0).
        Vector3Int inputAxisInt = new Vector3Int(0, 0, 0);
        //最終的な移動量
        Vector3Int axisMove = new Vector3Int(0, 0, 0);

        var inputKeyDirection = PlayerInputManager.InputKeyDirection;
        if (inputKeyDirection.x > 0.4)
        {
            inputAxisInt.x = 1;
        }
        else if (inputKeyDirection.x < -0.4)
        {
            inputAxisInt.x = -1;
        }
        else
        {
            inputAxisInt.x = 0;
        }

        if (inputKeyDirection.y > 0.4)
        {
            inputAxisInt.y = 1;
        }
        else if (inputKeyDirection.y < -0.4)
        {
            inputAxisInt.y = -1;
        }
        else
        {
            inputAxisInt.y = 0;
        }

        //現在ｷｰの入力が斜めの時
        if (inputAxisInt.x * inputAxisInt.y != 0)
        {
            //斜め移動中の時はｷｰ入力を前回値のまま反映する
            if (oldInputXY.x * oldInputXY.y != 0)
            {
                axisMove = oldMove;
            }
            //１方向(単純移動)中の時もｷｰ入力を前回値のまま反映する
            else if (oldInputXY.x + oldInputXY.y != 0)
            {
                axisMove = oldMove;
            }
            //待機中の時
            else if (oldInputXY.x + oldInputXY.y == 0)
            {
                axisMove = new Vector3Int(inputAxisInt.x, 0, 0);
            }
        }
        else
        {
            axisMove = inputAxisInt;
        }

        // Called every frame that input is enabled, including with a zero move.
        Player.MovePlayer(axisMove);

        //入力された移動量の保存保存
        oldMove = axisMove;
        oldInputXY = inputAxisInt;
    }

    public InsertMovie InsertMovie;
    public Ending Ending;


    /// <summary>
    /// ダンジョンに入る処理
    /// </summary>
    public IEnumerator EnterInDungeon()
    {
        // The flag is set first, so this branch does not run again while the flag stays set. Input
        // stays disabled through the map close, the movie, the map change and a one-second wait.
        if (EventFlag.IsAddedSecondPlayer && EventFlag.IsAddedThirdPlayer && !EventFlag.IsPlayingInsertMovie && !EventFlag.IsOpenGuild)
        {
            EventFlag.IsPlayingInsertMovie = true;
            PlayerInputManager.IsInputEnable = false;
            AudioManager.DestroyBgm();
            yield return MapChange.ChangeMapCloseCo();
            yield return InsertMovie.PlayInsertMovie();
            yield return MapChange.ChangeMapCo(Localize.Get("MAP_SYSTEM_MESSAGE2", Local.OTHER) + "　1F");
            InDungeon = true;
            MapManager.SetStartMap(Player);
            Town.TownMenu.Close();
            InsertMovie.Close();
            yield return new WaitForSeconds(1);
            PlayerInputManager.IsInputEnable = true;
            List<string> messages = new List<string>();

            messages.Add(Localize.Get("ENENT_MESSAGE141", Local.OTHER).Replace("{name}", BattleManager.ThirdCharacterName));
            messages.Add("ENENT_MESSAGE142");
            yield return MessageWindow.ShowMessage("", messages, true, false);
        }
        else
        {
            AudioManager.DestroyBgm();
            yield return MapChange.ChangeMapCo(Localize.Get("MAP_SYSTEM_MESSAGE2", Local.OTHER) + "　1F");
            InDungeon = true;
            MapManager.SetStartMap(Player);
        }
    }

    /// <summary>
    /// ダンジョンから脱出
    /// </summary>
    public IEnumerator ExitDungeon()
    {
        AudioManager.DestroyBgm();
        MapChange.SetSaveText();
        // With IsEnding set, the transition shows no return text or sound.
        if (IsEnding)
        {
            yield return MapChange.ChangeMapCo("");
        }
        else
        {
            string returnText = BattleManager.ReturnTown();
            yield return MapChange.ChangeMapCo("", returnText, 4, returnME);
        }

        BattleSystem.gameObject.SetActive(false);
        Ending.Close();
        InDungeon = false;
        IsEnding = false;



    }

    /// <summary>
    /// プレイヤーの位置を直接入力して変更する
    /// </summary>
    /// <param name="pos"></param>
    public void SetPlayer(Vector3Int pos)
    {
        Player.SetPosition(pos);
    }



    /// <summary>
    /// シナリオやイベント的に主人公が石化して、拠点に戻された時
    /// </summary>
    public void Zenmetsu()
    {
        // Sets HP to 0 for each present member not marked Dead. It then places the message in the
        // pending slot that the main loop yields after the main menu closes, closes the main menu,
        // and clears InDungeon, which ends the dungeon loop at its next check.
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] != null && !BattleManager.Party[i].BattleParameter.Dead)
            {

                BattleManager.Party[i].BattleParameter.HP = 0;
            }
        }
        enumerator = MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE61", Local.OTHER).Replace("{name}", BattleManager.MainCharacterName));
        MainMenu.Close();
        InDungeon = false;
    }
}
