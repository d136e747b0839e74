/*
 * Runs a turn-based battle screen as a chain of Unity coroutines. EncountEnemy resets the
 * per-battle fields, sets up the enemy images, the music and the sliding opening, then runs
 * InBattleCo (fast-forward and log keys) alongside UpdateWhenBattle. UpdateWhenBattle gathers one
 * InputCommand per party slot and starts UpdateTrun. UpdateTrun resolves the pre-actions, then
 * every fighter in agility order, then end-of-turn status effects, and then starts
 * UpdateWhenBattle again. The loop ends when Victory, Lose or a successful Run calls CloseBattle,
 * which sets isEndBattle and either hides the object or keeps it. The public damage, recovery,
 * flash and targeting helpers share Encounter, InputCommands, TimeStop and the victory and lose
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/*主な読込ファイル
 * 
 * インスペクタ
 * システム用BGM、ME、SE
 */
public class BattleSystem : MonoBehaviour
{
    /// <summary>  
    /// メンバー変数 
    /// 
    /// ターン数
    /// </summary> 
    int turnNum = 0;                                        // ターンの総数

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトルスピード
    /// 
    /// 変数
    /// </summary> 
    float battleSpeed = 1.5f;                               // バトル画面の動作速度

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトルスピード
    /// </summary> 
    public float BattleSpeed
    {
        // Nearly every pause in this class is WaitForSeconds(x / BattleSpeed), so a larger value
        // shortens the battle: with 1.5, a 0.3 pause becomes 0.2 scaled seconds. EncountEnemy
        // overwrites the value from GameManager.BattleSpeedFloat at the start of each battle, so a
        // value set here between battles does not carry into the next one.
        get { return battleSpeed; }
        set { battleSpeed = value; }
    }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトルスピード
    /// 
    /// 変数
    /// </summary> 
    bool isHighSpeed = false;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 入力状態
    /// 
    /// プロパティ
    /// </summary> 
    public bool NowInput { set; get; } = false;             // 入力待ち状態かどうか

    /// <summary>  
    /// メンバー変数 
    /// 
    /// キャンセル状態
    /// 
    /// プロパティ
    /// </summary> 
    public bool CancelInput { set; get; } = false;          // 入力をキャンセルしたかどうか

    /// <summary>  
    /// メンバー変数 
    /// 
    /// エンカウントした敵の情報
    /// 
    /// プロパティ
    /// </summary> 
    public EncounterEnemies Encounter { private set; get; } // エンカウントした敵の情報

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 入力情報（ひとり分）
    /// </summary> 
    public InputCommand TempInputCommand;                            // プレイヤーの入力情報

    /// <summary>  
    /// メンバー変数 
    /// 
    /// ダミーの入力情報
    /// </summary> 
    InputCommand DummyInputCommand;                         // ダミーの入力情報

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 入力情報（パーティ全員分）
    /// </summary> 
    public List<InputCommand> InputCommands = new List<InputCommand>();     // プレイヤーの入力情報のリスト

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 操作キャラクターの選択画面
    /// </summary> 
    public BattleWindow BattleWindow;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// RPGシーンマネージャー
    /// </summary> 
    public RPGSceneManager RPGSceneManager;
    
    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトル時の味方の状態
    /// </summary> 
    [SerializeField] BattleStatusWindow BattleStatusWindow;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 操作キャラクターの名前（入力対象者の名前）
    /// </summary> 
    [SerializeField] TextMeshProUGUI charaName;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 打つ相手の選択画面
    /// </summary> 
    [SerializeField] BattleTargetMenuRoot MenuTarget;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 味方の画像表示用のコンポーネント
    /// </summary> 
    public BattleImageController BattleImageController;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 敵の画像表示用のコンポーネント
    /// </summary> 
    public EnemyImageController EnemyImageController;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトル画面の背景色（オープニングアニメで使用）
    /// </summary> 
    [SerializeField] GameObject background;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// マップに合わせて背景を指定するためのリスト
    /// </summary>       
    [SerializeField] List<Grid> backgroundGridList = new List<Grid>();

    /// <summary>  
    /// メンバー変数 
    /// 
    /// オープニングアニメで使用するグリッド（格子柄の背景）
    /// </summary> 
    [SerializeField] Grid backgroundGrid;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// オープニングアニメで使用するオブジェクト
    /// </summary>       
    [SerializeField] GameObject playerObject;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// オープニングアニメで使用するオブジェクト
    /// </summary> 
    [SerializeField] GameObject mainWindowObject;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// オープニングアニメで使用するオブジェクト
    /// </summary> 
    [SerializeField] GameObject enemyObject;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// オープニングアニメで使用するオブジェクト
    /// </summary> 
    [SerializeField] GameObject messageWindowObject;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// オープニングアニメのスピード
    /// </summary> 
    [SerializeField] float openAnimeSpeed = 5000;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトルBGM
    /// </summary> 
    AudioClip introBGM;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトルBGM
    /// </summary>
    AudioClip loopBGM;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトルBGM
    /// </summary>
    [SerializeField] AudioClip introBGMDefault;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトルBGM
    /// </summary>
    [SerializeField] AudioClip loopBGMDefault;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 勝利ME
    /// </summary> 
    [SerializeField] AudioClip VictoryME;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 敗北ME
    /// </summary> 
    [SerializeField] AudioClip LoseME;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 攻撃エフェクトのSE
    /// </summary> 
    [SerializeField] AudioClip AttackSE;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 敵の攻撃エフェクトのSE
    /// </summary> 
    [SerializeField] AudioClip EnemyAttackSE;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 魔法のエフェクトのSE
    /// </summary> 
    [SerializeField] AudioClip MagicSE;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 攻撃がミスした際のエフェクトのSE
    /// </summary> 
    [SerializeField] AudioClip MissSE;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 敵が死んだときのエフェクトのSE
    /// </summary> 
    [SerializeField] AudioClip EnemyDeadSE;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 逃げた時のエフェクトのSE
    /// </summary> 
    [SerializeField] AudioClip RunSE;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 揺れを与える背景オブジェクト
    /// </summary> 
    [SerializeField] Transform backObj;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// ミラクル／マジックメニュー
    /// </summary> 
    public MiracleMagicMenu MiracleMagicMenu;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 倍速モード時に表示する矢印
    /// </summary> 
    [SerializeField] Animator battleSpeedAnimator;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 投擲エフェクト
    /// </summary> 
    [SerializeField] private ToutekiController toutekiController;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 試供品の剣
    /// </summary> 
    [SerializeField] Weapon oldSword;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 時間停止
    /// 
    /// 変数
    /// </summary> 
    int timeStop;                                           // 時間停止

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 時間停止
    /// 
    /// プロパティ
    /// </summary> 
    public int TimeStop
    {
        // Any value of 0 or below is stored as 0 and ends the stop: BGM resumes and every non-null
        // party member loses IsActiveInTimeStop. UpdateTrun subtracts 1 at the end of each turn
        // even when the value is already 0, so this reset branch also runs after every ordinary
        // turn. A positive value is stored as given and counts down by one per turn. While it is
        // above 0, enemies skip their actions and the end-of-turn status checks are skipped.
        set
        {
            if (value <= 0)
            {
                AudioManager.ResumeBgm();

                timeStop = 0;
                for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
                {
                    if (RPGSceneManager.BattleManager.Party[i] != null)
                    {
                        RPGSceneManager.BattleManager.Party[i].BattleParameter.IsActiveInTimeStop = false;
                    }
                }
            }
            else
            {
                timeStop = value;
            }
        }
        get { return timeStop; }
    }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// レベルアップ時のマネージャー
    /// </summary> 
    [SerializeField] BattleLevelUpManager BattleLevelUpManager;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 取得した経験値
    /// </summary> 
    int expGet;                                             // 持ち帰る経験値

    /// <summary>  
    /// メンバー変数 
    /// 
    /// アイテム入手時のマネージャー
    /// </summary> 
    [SerializeField] BattleTreasureManager BattleTreasureManager;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 採決結果
    /// </summary> 
    bool victory;                                           // 勝利したか

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 採決結果
    /// </summary> 
    bool lose;                                              // 敗北したか

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトルコマンドの説明
    /// 
    /// 変数
    /// </summary> 
    [SerializeField] TextMeshProUGUI systemMessage;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトルコマンドの説明
    /// 
    /// プロパティ
    /// </summary> 
    public string SystemMessage
    {
        set
        {
            // Every assignment is both shown and appended to systemMessageLog, empty strings
            // included. Code that must show text without logging it writes systemMessage.text
            // directly, as the input prompt in UpdateWhenBattle does.
            systemMessage.text = value;
            systemMessageLog.Add(value);
        }
        get { return systemMessage.text; }
    }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// システムメッセージのログ
    /// </summary> 
    List<string> systemMessageLog = new List<string>();

    /// <summary>  
    /// メンバー変数 
    /// 
    /// システムメッセージのログ
    /// 
    /// プロパティ
    /// </summary> 
    public List<string> SystemMessageLog
    {
        // Returns the live list rather than a copy, so anything a caller adds or removes changes
        // the same log that EncountEnemy clears at the next battle.
        get { return systemMessageLog; }
    }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// システムメッセージのログ
    /// </summary> 
    [SerializeField] MessageLog MessageLog;

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 試合中フラグ
    /// </summary> 
    bool isEndBattle = true;                                // バトル終了フラグ

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 戦闘中かどうか
    /// 
    /// プロパティ
    /// </summary> 
    public bool IsInBattle
    {
        // isEndBattle starts true and only becomes false after the opening animation and intro
        // message in EncountEnemy. This therefore reads false during the opening, and again once
        // CloseBattle runs.
        get { return !isEndBattle; }
    }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 現在入力している味方の番号を取得する
    /// </summary> 
    public int NowInputtingParty
    {
        get
        {
            // The number of commands already entered is the index of the member being asked,
            // clamped to the last slot. With a five-slot party and two commands entered this gives
            // 2; after all five are entered it stays at 4 instead of running past the array.
            return Mathf.Clamp(InputCommands.Count, 0, RPGSceneManager.BattleManager.Party.Length - 1);
        }
    }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 背景画像の色
    /// 
    /// プロパティ
    /// </summary> 
    public Color32 BackgroundColor
    {
        // Looks up the Image on background on every access. Flash and AttackMotion use the setter
        // to flash the backdrop and to reset it to black.
        get { return background.GetComponent<Image>().color; }
        set { background.GetComponent<Image>().color = value; }
    }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 格子柄の背景画像のグリッドサイズ
    /// 
    /// プロパティ
    /// </summary> 
    private float GridSize
    {
        set
        {
            // Gap and scale are both derived from one value: 0.5 gives a gap of 1 and a scale of
            // 8, and 1 gives a gap of 0 and a scale of 16. A value of 0 would make 1 / value float
            // infinity. The getter reverses only the scale, so it returns the last value set as
            // long as nothing else rescales backgroundGrid.
            backgroundGrid.cellGap = new Vector3((1 / value) - 1, (1 / value) - 1, 0);
            backgroundGrid.gameObject.transform.localScale = new Vector3(16 * value, 16 * value, 16);
        }
        get { return backgroundGrid.gameObject.transform.localScale.x / 16; }
    }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 投擲エフェクトのゲットプロパティ
    /// </summary> 
    public ToutekiController ToutekiController
    {
        get
        {
            return toutekiController;
        }
    }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 盗むが可能か
    /// 
    /// 変数
    /// </summary> 
    public bool IsEnableSteal{ get; set; }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 味方が逃げているか
    /// 
    /// 変数
    /// </summary> 
    public bool IsRun { get; set; }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 敵が逃げているか
    /// 
    /// 変数
    /// </summary> 
    public bool IsRunEnemy { get; set; }

    /// <summary>  
    /// メンバー変数 
    /// 
    /// バトル情報を記録するリスト
    /// </summary>
    public BattlePlayer[] PartyTopuu = new BattlePlayer[5];

    /// <summary>  
    /// メンバー変数 
    /// 
    /// 経験値を取得しないフラグ
    /// </summary>
    public bool[] IsDisableGetEXP = new bool[5];

    /// <summary>  
    /// メンバー変数 
    /// 
    /// ターゲット決定メニュー用に、名前を保存しておくリスト
    /// </summary>
    List<string> TargetNameList = new List<string>();

    /// <summary>  
    /// メソッド 
    /// 
    /// 初回アップデート
    /// </summary> 
    void Start()
    {

    }

    /// <summary>  
    /// メソッド 
    /// 
    /// アクティブを非アクティブへ
    /// </summary> 
    void Awake()
    {
        // The battle screen starts hidden at scene load; EncountEnemy activates it again at the
        // start of each battle.
        gameObject.SetActive(false);
    }

    /// <summary>  
    /// メソッド 
    /// 
    /// 戦闘に突入
    /// </summary> 
    public IEnumerator EncountEnemy(EncounterEnemies encounter, bool isSenseiPlayer = false, bool isSenseiMonster = false, AudioClip intro = null, AudioClip loop = null, string enemyName = "")
    {
        // =============================
        // 
        // 初期化処理
        //
        // =============================
        turnNum = 0;

        // Assigning through SystemMessage appends an empty entry to the log. The Clear on the next
        // line removes it along with the previous battle's entries, so this order of the two lines
        // leaves the new log empty.
        SystemMessage = "";
        systemMessageLog.Clear();

        // Battle speed is read once per battle from GameManager; InBattleCo's fast-forward and all
        // scaled waits then use this value.
        battleSpeed = GameManager.BattleSpeedFloat;

        gameObject.SetActive(true);
        MenuTarget.gameObject.SetActive(true);

        // The dummy command carries SelectedCommand.None. UpdateWhenBattle stores it for members
        // who cannot choose, and UpdateTrun's switch then falls to default and does nothing for
        // them.
        DummyInputCommand.SelectedCommand = SelectedCommand.None;
        DummyInputCommand.CommandName = "";

        // The component is reused across battles, so every per-battle flag is reset here. TimeStop
        // = 0 goes through the setter, which also resumes BGM and clears IsActiveInTimeStop for
        // each member before the battle music starts at the PlayBgm call below.
        NowInput = false;
        CancelInput = false;

        victory = false;
        lose = false;

        expGet = 0;

        TimeStop = 0;

        IsEnableSteal = true;

        IsRun = false;

        IsRunEnemy = false;

        BattleWindow.SpriteRenderer.sprite = null;

        battleSpeedAnimator.gameObject.SetActive(false);

        // PartyTopuu gets five fresh empty slots each battle; CloseBattle reads it with the same
        // slot index as Party.
        PartyTopuu = new BattlePlayer[5];
        for (int i = 0; i < IsDisableGetEXP.Length; i++)
        {
            IsDisableGetEXP[i] = false;
        }

        // Only loop decides the music. A null loop uses both default clips even if intro was
        // given, while a non-null loop uses intro exactly as passed, null included.
        if (loop == null)
        {
            introBGM = introBGMDefault;
            loopBGM = loopBGMDefault;
        }
        else
        {
            introBGM = intro;
            loopBGM = loop;
        }

        // =============================
        // 
        // 初期化処理
        //
        // Encountして敵を取得する。
        //
        // =============================

        Encounter = encounter.Clone();

        RPGSceneManager.MonsterIndex.RegisterIndexEncounter(Encounter);

        // Enemy images are rebuilt before UpdateTargetMenu and RefleshCondition, which read the
        // new Encounter and its images. Both buff resets then clear anything left on the party or
        // on the living enemies.
        BattleStatusWindow.InitializeStatus();
        EnemyImageController.DestroyEnemies();
        EnemyImageController.SetupEnemies();
        UpdateFormation();
        UpdateTargetMenu();
        RefleshCondition();
        ResetBuffTurn();
        ResetBuffBattle();

        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null)
            {
                // PreInputCommand becomes each member's starting command in UpdateWhenBattle. Its
                // target is therefore reset to the first menu entry, because indexes from the
                // previous battle refer to other enemies.
                RPGSceneManager.BattleManager.Party[i].PreInputCommand.TargetEnemy = 0;
            }
        }

        // The music starts before the opening animation, so it plays under the slide-in.
        AudioManager.PlayBgm(loopBGM, introBGM);

        yield return OpenAnime();

        // Intro text priority is isSenseiPlayer, then isSenseiMonster, then a non-empty enemyName
        // substituted into {name}, then the generic text. These pauses are not divided by
        // BattleSpeed, so only the time scale changes them.
        if (isSenseiPlayer)
        {
            SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE1", Local.OTHER);
            yield return new WaitForSeconds(.5f);
        }
        else if (isSenseiMonster)
        {
            SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE2", Local.OTHER);
            yield return new WaitForSeconds(.5f);
        }
        else if (enemyName != "")
        {
            SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE31", Local.OTHER).Replace("{name}", enemyName);
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE3", Local.OTHER);
            yield return new WaitForSeconds(.2f);
        }


        // isEndBattle must be false before InBattleCo starts, or its while loop would exit on the
        // first check.
        isEndBattle = false;
        IEnumerator inBattleEnumerator = InBattleCo();
        StartCoroutine(inBattleEnumerator);

        // UpdateWhenBattle returns after starting UpdateTrun with StartCoroutine, so the turn
        // chain continues in coroutines of its own. This method stays on the InBattleCo enumerator
        // until CloseBattle sets isEndBattle.
        yield return UpdateWhenBattle(isSenseiPlayer, isSenseiMonster);

        yield return inBattleEnumerator;
        // InBattleCo can leave the time scale at the fast-forward value or at 0, so it is put back
        // to normal once the battle loop is over.
        Time.timeScale = 1;
    }

    /// <summary>
    /// 戦闘中の入力処理
    /// 戦闘終了まで続く
    /// </summary>
    IEnumerator InBattleCo()
    {
        // The loop is checked once per frame. yield return null is not affected by Time.timeScale,
        // so the loop keeps polling keys even while the time scale is 0 and every WaitForSeconds
        // in the battle is frozen.
        while (!isEndBattle)
        {
            if (MessageLog.IsOpenLog)
            {
                Time.timeScale = 0;
            }
            else
            {
                // Opening the log is wrapped in frame yields so the press that triggered it is not
                // seen again in the same frame. On later frames the IsOpenLog branch holds the
                // time scale at 0.
                if (PlayerInputManager.MenuTriggered)
                {
                    yield return null;
                    MessageLog.OpenLog();
                    yield return null;
                }
                else if (PlayerInputManager.CancelIsPressed)
                {
                    if (!isHighSpeed)
                    {
                        // Holding cancel speeds time by 6 / BattleSpeed: at 1.5 the scale is 4, at
                        // 3 it is 2. Combined with the x / BattleSpeed waits, a 0.3 wait at speed
                        // 1.5 is 0.2 scaled seconds, which pass in 0.05 real seconds. Setting the
                        // arrow animator's speed to the inverse of the scale counters the time
                        // scale for that animator when it runs on scaled time.
                        Time.timeScale = 6f / BattleSpeed;
                        isHighSpeed = true;

                        battleSpeedAnimator.speed = 1f / Time.timeScale;
                        battleSpeedAnimator.Play("BattleSpeedOn");
                    }
                }
                else
                {
                    if (isHighSpeed)
                    {
                        // Releasing cancel returns to normal time. isHighSpeed makes both branches
                        // act only when the state changes, not on every frame.
                        Time.timeScale = 1f;
                        isHighSpeed = false;

                        battleSpeedAnimator.speed = 1f / Time.timeScale;
                        battleSpeedAnimator.Play("BattleSpeedOff");
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// 戦闘開始時のオープニングアニメ
    /// 更新なし
    /// </summary>
    IEnumerator OpenAnime()
    {
        // The per-frame step is computed once from the first frame's deltaTime, so the slide moves
        // a fixed distance each frame afterwards. With the default 5000 and a 0.016 s frame, the
        // windows move 80 units a frame and the player and enemy groups move a fifth of that, 16.
        float _spped = openAnimeSpeed * Time.deltaTime;
        background.gameObject.SetActive(false);
        // Start offsets are: player group 250 to the right, main window 1000 right, enemy group
        // 250 left, message window 1000 left. The loop below slides each of them toward 0.
        playerObject.gameObject.transform.localPosition = new Vector3(250, 0, 0);
        mainWindowObject.gameObject.transform.localPosition = new Vector3(1000, 0, 0);
        enemyObject.gameObject.transform.localPosition = new Vector3(-250, 0, 0);
        messageWindowObject.gameObject.transform.localPosition = new Vector3(-1000, 0, 0);

        // The map's BattleFieldTileNumber is clamped into the list and the matching grid is the
        // only one left active. It also becomes backgroundGrid, which must happen before GridSize
        // is set because the property writes to backgroundGrid.
        int TileNumber = Mathf.Clamp(RPGSceneManager.ActiveMap.BattleFieldTileNumber, 0, backgroundGridList.Count - 1);
        for (int i = 0; i < backgroundGridList.Count; i++)
        {
            if (i == TileNumber)
            {
                backgroundGrid = backgroundGridList[i];
                backgroundGridList[i].gameObject.SetActive(true);
            }
            else
            {
                backgroundGridList[i].gameObject.SetActive(false);
            }
        }
        GridSize = 0.5f;

        // A 1.5 s pause with the backdrop hidden, measured in scaled time and not divided by
        // BattleSpeed.
        yield return new WaitForSeconds(1.5f);

        background.gameObject.SetActive(true);

        bool playerObjectAnimePlaying = true;
        bool mainWindowObjectAnimePlaying = true;
        bool enemyObjectAnimePlaying = true;
        bool messageWindowObjectAnimePlaying = true;
        bool gridAnimePlaying = true;
        // The non-short-circuit | only combines flags, so the loop continues until all four
        // objects and the grid have finished. Each one snaps to its final value when the remaining
        // distance is smaller than one step.
        while (playerObjectAnimePlaying | mainWindowObjectAnimePlaying | enemyObjectAnimePlaying | messageWindowObjectAnimePlaying | gridAnimePlaying)
        {
            yield return null;

            // With a step of 16, the player group goes 250, 234 and so on down to 10. Since 10 is
            // not above 16, the next frame snaps it to 0.
            if (playerObject.gameObject.transform.localPosition.x > _spped / 5)
            {
                playerObject.gameObject.transform.localPosition -= new Vector3(_spped / 5, 0, 0);
            }
            else
            {
                playerObject.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                playerObjectAnimePlaying = false;
            }

            if (mainWindowObject.gameObject.transform.localPosition.x > _spped)
            {
                mainWindowObject.gameObject.transform.localPosition -= new Vector3(_spped, 0, 0);
            }
            else
            {
                mainWindowObject.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                mainWindowObjectAnimePlaying = false;
            }

            if (-_spped / 5 > enemyObject.gameObject.transform.localPosition.x)
            {
                enemyObject.gameObject.transform.localPosition += new Vector3(_spped / 5, 0, 0);
            }
            else
            {
                enemyObject.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                enemyObjectAnimePlaying = false;
            }

            if (-_spped > messageWindowObject.gameObject.transform.localPosition.x)
            {
                messageWindowObject.gameObject.transform.localPosition += new Vector3(_spped, 0, 0);
            }
            else
            {
                messageWindowObject.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                messageWindowObjectAnimePlaying = false;
            }

            // The grid grows by step / 500 each frame. With a step of 80 that is 0.16: 0.5, 0.66,
            // 0.82, 0.98. Then 0.16 is not below the remaining 0.02, so GridSize is set to 1 (gap
            // 0, scale 16).
            if (_spped / 500 < 1 - GridSize)
            {
                GridSize += _spped / 500;
            }
            else
            {
                GridSize = 1;
                gridAnimePlaying = false;
            }
        }

        yield return null;
    }

    /// <summary>
    /// バトルウィンドウを更新する
    /// </summary>
    public void RefleshBattleStatusWindow()
    {
        BattleStatusWindow.UpdateStatus();
    }

    /// <summary>
    /// パーティの陣形をアップデートする
    /// </summary>
    void UpdateFormation()
    {
        // Slots are fixed by index. With FormationFrontThree, slots 0, 2 and 4 are front (Back
        // false) and 1 and 3 are back; otherwise the pattern is reversed. Indexes 0 to 4 are read
        // directly, so Party needs at least five entries; empty slots are skipped.
        if (RPGSceneManager.BattleManager.FormationFrontThree)
        {
            if (RPGSceneManager.BattleManager.Party[0] != null)
            {
                RPGSceneManager.BattleManager.Party[0].BattleParameter.Back = false;
            }
            if (RPGSceneManager.BattleManager.Party[1] != null)
            {
                RPGSceneManager.BattleManager.Party[1].BattleParameter.Back = true;
            }
            if (RPGSceneManager.BattleManager.Party[2] != null)
            {
                RPGSceneManager.BattleManager.Party[2].BattleParameter.Back = false;
            }
            if (RPGSceneManager.BattleManager.Party[3] != null)
            {
                RPGSceneManager.BattleManager.Party[3].BattleParameter.Back = true;
            }
            if (RPGSceneManager.BattleManager.Party[4] != null)
            {
                RPGSceneManager.BattleManager.Party[4].BattleParameter.Back = false;
            }
        }
        else
        {

            if (RPGSceneManager.BattleManager.Party[0] != null)
            {
                RPGSceneManager.BattleManager.Party[0].BattleParameter.Back = true;
            }
            if (RPGSceneManager.BattleManager.Party[1] != null)
            {
                RPGSceneManager.BattleManager.Party[1].BattleParameter.Back = false;
            }
            if (RPGSceneManager.BattleManager.Party[2] != null)
            {
                RPGSceneManager.BattleManager.Party[2].BattleParameter.Back = true;
            }
            if (RPGSceneManager.BattleManager.Party[3] != null)
            {
                RPGSceneManager.BattleManager.Party[3].BattleParameter.Back = false;
            }
            if (RPGSceneManager.BattleManager.Party[4] != null)
            {
                RPGSceneManager.BattleManager.Party[4].BattleParameter.Back = true;
            }
        }

        
    }

    /// <summary>
    /// ターゲットメニューを更新する
    /// （メンバー数分の項目用意し、足りない場合は非アクティブにする）
    /// </summary>
    void UpdateTargetMenu()
    {
        // Builds one menu entry per distinct living enemy name in list order, counting duplicates;
        // TargetEnemies gets the first living enemy of each name. i is the menu slot and j the
        // enemy index. The i-- before i++ keeps the slot for a dead or duplicate enemy, and once j
        // passes the enemies, each remaining slot is hidden until i reaches MenuItems.Length. For
        // enemies P, P, Q (dead), Q, slot 0 is P with count 2, slot 1 is Q with count 1, and the
        // rest are hidden.
        List<Enemy> enemies = Encounter.Enemies;

        int i = 0;
        MenuTarget.TargetEnemies.Clear();
        // Content and count must be reset first, because the duplicate check below matches on
        // content.
        foreach (MenuItem menuItem in MenuTarget.MenuItems)
        {
            menuItem.content = null;
            menuItem.count = 1;
        }


        for (int j = 0; i < MenuTarget.MenuItems.Length; j++)
        {
            MenuItem menuItem = MenuTarget.MenuItems[i];
            bool isNull = true;
            if (j >= Encounter.Enemies.Count)
            {
                menuItem.gameObject.SetActive(false);
            }
            else if (Encounter.Enemies[j].Data.Dead)
            {
                i--;
            }
            else
            {
                foreach (MenuItem item in MenuTarget.MenuItems)
                {
                    if (item.content == Encounter.Enemies[j].Name)
                    {
                        item.count++;
                        isNull = false;
                    }
                }

                if (isNull)
                {
                    menuItem.gameObject.SetActive(true);
                    menuItem.content = Encounter.Enemies[j].Name;
                    MenuTarget.TargetEnemies.Add(Encounter.Enemies[j]);
                }
                else
                {
                    i--;
                }
            }
            i++;
        }

        i = 0;

        for (; i < MenuTarget.MenuItems.Length; i++)
        {
            // Text is written only after every slot's content and count are final.
            MenuTarget.MenuItems[i].SetText();
        }
    }

    /// <summary>
    /// ターゲット対象者の番号を探す
    /// </summary>
    public int TargetNumber(int target)
    {
        // target is an index into TargetNameList, which UpdateWhenBattle fills with living names
        // in the same first-appearance order as the menu, so menu slot k and TargetNameList[k]
        // name the same group. The index is clamped into the list. Three passes pick the first
        // enemy of that name that is alive and passes ActionEnable, else the first of that name
        // that is alive, else the first living enemy of any name. If no enemy is alive, the result
        // equals Enemies.Count.
        string targetName = TargetNameList[Mathf.Clamp(target, 0, TargetNameList.Count - 1)];

        int targetNumber;
        for (targetNumber = 0; targetNumber < Encounter.Enemies.Count; targetNumber++)
        {
            if (targetName == Encounter.Enemies[targetNumber].Name &&
                !Encounter.Enemies[targetNumber].Data.Dead &&
                RPGSceneManager.BattleManager.ActionEnable(Encounter.Enemies[targetNumber].Data))
            {
                break;
            }
        }

        if (targetNumber == Encounter.Enemies.Count)
        {
            targetNumber = 0;
            for (; targetNumber < Encounter.Enemies.Count; targetNumber++)
            {
                if (targetName == Encounter.Enemies[targetNumber].Name &&
                    !Encounter.Enemies[targetNumber].Data.Dead)
                {
                    break;
                }
            }
        }

        if (targetNumber == Encounter.Enemies.Count)
        {
            targetNumber = 0;
            for (; targetNumber < Encounter.Enemies.Count; targetNumber++)
            {
                if (!Encounter.Enemies[targetNumber].Data.Dead)
                {
                    break;
                }
            }
        }

        return targetNumber;
    }

    /// <summary>
    /// ターゲット対象の番号を変更する
    /// （全体回復魔法など、敵全体をターゲットとしたスキルを使用した時、死亡している敵が含まれていると効果が発揮されなくなる）
    /// （生き残っている敵に攻撃を移す）
    /// </summary>
    public void TargetChange(ref int targetNumber, int damage)
    {
        int flagTargetNumber = 0;
        int count = 0;

        // Counts the run of adjacent enemies that share the name at targetNumber; after the
        // increment, count is the run length, at least 1. Within the run, the choice moves to an
        // alive enemy passing ActionEnable whose HP is at most damage and above the current
        // choice's HP. On an HP tie, an enemy in Condition.ふつう replaces one that is not. For HP 4,
        // 7, 12 and damage 8, index 1 (HP 7) is chosen and targetNumber grows by 1.
        while (Encounter.Enemies.Count > targetNumber + count + 1)
        {
            if (Encounter.Enemies[targetNumber + count].Name == Encounter.Enemies[targetNumber + count + 1].Name)
            {
                count++;
            }
            else
            {
                break;
            }
        }

        count++;

        for (int v = 0; v < count; v++)
        {
            if (Encounter.Enemies[targetNumber + v].Data.HP <= damage &&
                Encounter.Enemies[targetNumber + v].Data.HP > Encounter.Enemies[targetNumber + flagTargetNumber].Data.HP &&
                !Encounter.Enemies[targetNumber + v].Data.Dead && RPGSceneManager.BattleManager.ActionEnable(Encounter.Enemies[targetNumber + v].Data))
            {
                flagTargetNumber = v;
            }
            else if (Encounter.Enemies[targetNumber + flagTargetNumber].Data.HP == Encounter.Enemies[targetNumber + v].Data.HP)
            {
                if (Encounter.Enemies[targetNumber + flagTargetNumber].Data.Condition != Condition.ふつう)
                {
                    if (Encounter.Enemies[targetNumber + v].Data.Condition == Condition.ふつう)
                    {
                        flagTargetNumber = v;
                    }
                }
            }
        }

        targetNumber += flagTargetNumber;
    }

    /// <summary>
    /// ターゲット対象が生存しているかを確認する
    /// </summary>
    public bool TargetCheck(int target, int enemyNum)
    {
        // If every enemy in the target's group is dead, target moves to the lowest index in
        // TargetNameList whose group still has a living member. The group name and the enemy's
        // name are then compared with full-width Ａ to Ｅ removed, so names such as PＡ and PＢ count
        // as one group. The result is true only if enemyNum is in that group and alive.
        if (TargetGroupDead(target))
        {
            target = 0;
            while (true)
            {
                if (!TargetGroupDead(target))
                {
                    break;
                }
                target++;
            }
        }

        if (TargetNameList[Mathf.Clamp(target, 0, TargetNameList.Count - 1)].Replace("Ａ", "").Replace("Ｂ", "").Replace("Ｃ", "").Replace("Ｄ", "").Replace("Ｅ", "") == Encounter.Enemies[enemyNum].Name.Replace("Ａ", "").Replace("Ｂ", "").Replace("Ｃ", "").Replace("Ｄ", "").Replace("Ｅ", "") &&
            !Encounter.Enemies[enemyNum].Data.Dead)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 敵の生存者を1人選ぶ
    /// </summary>
    public int RandomTarget()
    {
        int randomTarget;
        int exceptionTarget;
        do
        {
            // Rerolls a uniform index (Random.Range with int arguments excludes the upper bound)
            // until it hits a living enemy. At least one enemy must be alive, since the loop has
            // no other exit.
            exceptionTarget = UnityEngine.Random.Range(0, Encounter.Enemies.Count);
        }
        while (Encounter.Enemies[exceptionTarget].Data.Dead);

        randomTarget = exceptionTarget;
        return randomTarget;
    }

    /// <summary>
    /// 敵の生存者を1人選ぶ
    /// （バトルターゲット画面のメニュー数から選ぶ）
    /// </summary>
    public int RandomTargetEnemyGroup()
    {
        int randomTarget;
        // Returns any menu slot index from 0 to MenuItems.Length - 1, active or hidden, without a
        // life check. TargetNumber later clamps an index past TargetNameList to its last name and
        // falls back to any living enemy.
        randomTarget = UnityEngine.Random.Range(0, MenuTarget.MenuItems.Length);
        return randomTarget;
    }

    /// <summary>
    /// 味方の生存者を1人選ぶ
    /// </summary>
    public int RandomTargetParty()
    {
        int randomTarget;
        int exceptionTarget;
        do
        {
            // Same reroll as RandomTarget, over party slots, skipping empty and dead ones; at
            // least one living member is required.
            exceptionTarget = UnityEngine.Random.Range(0, RPGSceneManager.BattleManager.Party.Length);
        }
        while (RPGSceneManager.BattleManager.Party[exceptionTarget] == null || RPGSceneManager.BattleManager.Party[exceptionTarget].BattleParameter.Dead);
        randomTarget = exceptionTarget;
        return randomTarget;
    }

    /// <summary>
    /// ターゲット対象が同じグループの生き残り全員死亡しているかを確認する
    /// </summary>
    bool TargetGroupDead(int target)
    {
        string targetName = TargetNameList[Mathf.Clamp(target, 0, TargetNameList.Count - 1)];
        int i;
        // anyDead starts true and turns false on the first living enemy carrying exactly this
        // name. The result is therefore true when the whole group is dead, or when no enemy has
        // that name.
        bool anyDead = true;
        for (i = 0; i < Encounter.Enemies.Count; i++)
        {
            if (targetName == Encounter.Enemies[i].Name &&
                !Encounter.Enemies[i].Data.Dead)
            {
                anyDead = false;
            }
        }
        return anyDead;
    }

    /// <summary>
    /// 持続するバフを解除する。
    /// </summary>
    public void ResetBuffBattle()
    {
        // Party members are reset whether alive or dead, but dead enemies are skipped.
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null)
            {
                RPGSceneManager.BattleManager.Party[i].BattleParameter.ResetBuffBattle();
            }
        }

        for (int i = 0; i < Encounter.Enemies.Count; i++)
        {
            if (!Encounter.Enemies[i].Data.Dead)
            {
                Encounter.Enemies[i].Data.ResetBuffBattle();
            }
        }
    }

    /// <summary>
    /// ターン単位のバフを解除する。
    /// </summary>
    public void ResetBuffTurn()
    {
        // Same pattern for turn-length buffs. UpdateTrun calls this at the start of each turn's
        // action phase, and CloseBattle calls it when the battle ends.
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null)
            {
                RPGSceneManager.BattleManager.Party[i].BattleParameter.ResetBuffTurn();
            }
        }

        for (int i = 0; i < Encounter.Enemies.Count; i++)
        {
            if (!Encounter.Enemies[i].Data.Dead)
            {
                Encounter.Enemies[i].Data.ResetBuffTurn();
            }
        }
    }

    /// <summary>
    /// 戦闘中の行動アップデート
    /// </summary>
    IEnumerator UpdateWhenBattle(bool isSenseiPlayer = false, bool isSenseiMonster = false)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        int i = 0;
        bool isPlaySound = false;

        // =============================
        // 
        // 行動入力
        //
        // =============================

        InputCommands.Clear();
        // Each input phase starts from an empty command list, a fresh status window and labels,
        // and a target menu rebuilt from the enemies still alive after the last turn.
        RefleshBattleStatusWindow();
        BattleStatusWindow.CommandNameReset();
        UpdateTargetMenu();

        BattleWindow.Init();

        yield return new WaitForSeconds(0.2f / BattleSpeed);

        // =============================
        // 
        // 戦闘ターゲットの名前リスト更新
        //
        // =============================

        TargetNameList.Clear();
        // TargetNameList is rebuilt only here, once per input phase. A chosen index therefore
        // keeps naming the same group through the turn, even after that group dies; TargetNumber
        // then falls back to another living enemy.
        for (i = 0; i < Encounter.Enemies.Count; i++)
        {
            if (!TargetNameList.Contains(Encounter.Enemies[i].Name) && !Encounter.Enemies[i].Data.Dead)
            {
                TargetNameList.Add(Encounter.Enemies[i].Name);
            }
        }

        // 暴走魔族の時は入力を行わない
        if (isSenseiMonster)
        {
            // With isSenseiMonster, no commands are taken and UpdateTrun skips every party action;
            // isSenseiPlayer is passed as false here.
            StartCoroutine(UpdateTrun(false, true));
            yield break;
        }

        // i is not advanced by the for header: it moves forward when a command is decided or a
        // dummy is stored, and back on cancel. InputCommands must end with exactly one entry per
        // slot, because UpdateTrun reads InputCommands[slot].
        for (i = 0; i < BattleManager.Party.Length;)
        {
            bool isBattleable = false;
            bool isBattleableTimestop = false;

            TempInputCommand.Item = null;

            if (BattleManager.Party[i] != null)
            {
                isBattleableTimestop = (TimeStop == 0 || BattleManager.Party[i].BattleParameter.IsActiveInTimeStop);//時間停止中ではない　もしくは　時間停止中でも動ける
                // & evaluates both sides. A member acts only when ActionEnable is true and time is
                // not stopped, or the member can move during a stop.
                isBattleable = BattleManager.ActionEnable(BattleManager.Party[i].BattleParameter) & isBattleableTimestop;
            }

            BattleStatusWindow.SetCommand(i, "");
            if (BattleManager.Party[i] != null && isBattleable)
            {
                isPlaySound = true;

                // NowInput and CancelInput are public. The loop below keeps waiting until NowInput
                // becomes false; afterwards, CancelInput decides between stepping back and keeping
                // TempInputCommand.
                NowInput = true;
                CancelInput = false;

                charaName.text = BattleManager.Party[i].charaName;
                systemMessage.text = Localize.Get("BATTLE_SYSTEM_MESSAGE4", Local.OTHER).Replace("{name}", BattleManager.Party[i].charaName);

                // The member's previous command becomes the starting value of TempInputCommand for
                // this choice.
                TempInputCommand = BattleManager.Party[i].PreInputCommand;

                AudioManager.PlayDecideSE();
                BattleWindow.Open();
                BattleWindow.SpriteRenderer.sprite = BattleManager.Party[i].PlayerImages.FieldFrontA;
                bool isRun = false;

                while (NowInput)
                {
                    // Left and right held together, while the window accepts input, replace every
                    // slot's command with a Run command, empty slots included, and leave both
                    // loops. In UpdateTrun, each member able to act then tries Run in agility
                    // order until one succeeds.
                    if (PlayerInputManager.RightIsPressed && PlayerInputManager.LeftIsPressed && BattleWindow.IsEnableInput)//両キー入力
                    {
                        InputCommand inputCommandRun = new InputCommand();
                        inputCommandRun.SelectedCommand = SelectedCommand.Run;
                        inputCommandRun.CommandName = Localize.Get("BATTLE_COMMAND4", Local.OTHER);

                        InputCommands.Clear();
                        for (int j = 0; j < BattleManager.Party.Length; j++)
                        {
                            InputCommands.Add(inputCommandRun);
                            BattleStatusWindow.SetCommand(j, inputCommandRun.CommandName);
                        }

                        isRun = true;
                        break;
                    }

                    yield return null;
                }

                BattleWindow.Close();

                if (isRun)
                {
                    break;
                }

                // A cancel removes the previous member's entry and steps back; at slot 0 nothing
                // is removed and the same member is asked again. Stepping back onto a member who
                // cannot input removes that entry too, through the branch below, because
                // CancelInput is still true. If slot 0 can input, slot 1 cannot act and slot 2
                // cancels, entries 1 and then 0 are removed and slot 0 is asked again.
                if (CancelInput)
                {
                    if (i > 0)
                    {
                        InputCommands.RemoveAt(i - 1);        // 1人分戻る
                        i--;
                    }
                }
                else
                {
                    // The decided command is also stored as PreInputCommand, so it becomes next
                    // turn's starting command.
                    InputCommands.Add(TempInputCommand);        // コマンドを決定する
                    BattleManager.Party[i].PreInputCommand = TempInputCommand;
                    BattleStatusWindow.SetCommand(i, TempInputCommand.CommandName);
                    i++;
                }
            }
            else if (CancelInput & i > 0)
            {
                // 入力していないメンバの分戻る
                InputCommands.RemoveAt(i - 1);        // 1人分戻る
                i--;
            }
            else
            {
                // 非戦闘時・混乱時等では仮コマンドで決定する
                InputCommands.Add(DummyInputCommand); //仮のコマンド
                // Clearing CancelInput here ends a chain of back steps at a member who cannot
                // input at slot 0, after which input moves forward again.
                CancelInput = false;
                i++;
            }
        }
        BattleWindow.SpriteRenderer.sprite = null;
        // The closing decide sound plays only if at least one member actually chose a command.
        if (isPlaySound)
        {
            AudioManager.PlayDecideSE();
        }
        // The turn runs in a new coroutine and this one ends. UpdateTrun later starts a new
        // UpdateWhenBattle the same way, so the two alternate until the battle ends.
        StartCoroutine(UpdateTrun(isSenseiPlayer, isSenseiMonster));
        yield return null;
    }

    /// <summary>
    /// 戦闘アップデート（ターン毎）
    /// </summary>
    IEnumerator UpdateTrun(bool isSenseiPlayer = false, bool isSenseiMonster = false)
    {
        turnNum++;
        // The turn header goes straight into the log without being displayed, with the turn number
        // in full-width digits.
        systemMessageLog.Add(Localize.Get("LOG_MESSAGE01", Local.OTHER).Replace("{num}", StringWidthConverter.ConvertToFullWidth(turnNum.ToString())));

        battleSpeedAnimator.gameObject.SetActive(true);

        BattleManager BattleManager = RPGSceneManager.BattleManager;

        bool wait = false;

        yield return new WaitForSeconds(0.3f / BattleSpeed);

        // Turn-length buffs are cleared before any action of the new turn.
        ResetBuffTurn();

        // =============================
        // 
        // 行動処理
        //
        // =============================

        // 至上の暴走時以外
        if (!isSenseiMonster)
        {
            // The pre-phase runs in slot order, before agility is compared. Members allowed a
            // first attack by IsEnableFirstAttack or IsSensei attack now, IsSenseiMagic members
            // cast now, race and class commands run PreBattleAction, and Run only waits a frame.
            // The main phase tests the opposite conditions for Attack and Magic, so those actions
            // are not repeated, while race and class commands also run their BattleAction later.
            for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
            {
                if (RPGSceneManager.BattleManager.Party[i] != null)
                {
                    bool isBattleableTimestop = (TimeStop == 0 || BattleManager.Party[i].BattleParameter.IsActiveInTimeStop);//時間停止中ではない　もしくは　時間停止中でも動ける
                    if ((BattleManager.ActionEnable(BattleManager.Party[i].BattleParameter)) && isBattleableTimestop)
                    {
                        // 行動選択
                        switch (InputCommands[i].SelectedCommand)
                        {
                            case SelectedCommand.Attack: // 戦う
                                if (RPGSceneManager.SkillManager.IsEnableFirstAttack(RPGSceneManager.BattleManager.Party[i].BattleParameter) || RPGSceneManager.BattleManager.Party[i].BattleParameter.IsSensei)
                                {
                                    yield return Attack(i, InputCommands[i].Target);
                                }
                                break;

                            case SelectedCommand.Magic: // 魔法
                                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.IsSenseiMagic)
                                {
                                    yield return Magic(i, InputCommands[i].Target, InputCommands[i].MagicClass, InputCommands[i].Number);
                                }
                                break;

                            case SelectedCommand.RaceCommand:
                                yield return PreRaceCommand(i, InputCommands[i].Target);
                                break;

                            case SelectedCommand.ClassCommand:
                                yield return PreClassCommand(i, InputCommands[i].Target);
                                break;

                            case SelectedCommand.Run: // 逃げる
                                yield return PreRun(i);
                                break;

                            default:
                                break;
                        }
                    }
                }

                // 瀕死状態・勝利・敗北の判定
                RefleshCondition();
                // Checked after each slot, empty ones included. A decided battle hands over to
                // Victory or Lose, and this turn stops.
                UpdateTargetMenu();
                CheckVictory();
                CheckLose();

                if (victory)
                {
                    StartCoroutine(Victory());
                    yield break;
                }

                if (lose)
                {
                    StartCoroutine(Lose());
                    yield break;
                }
            }
        }

        // 速さを比較
        List<Sort> agiList = new List<Sort>();
        // Enemies are added first, then non-null party members, and the list is sorted by
        // descending SortAgi (b.Agi - a.Agi). List.Sort is not stable, so the order of fighters
        // with equal speed is not fixed. Dead enemies are listed too; the checks below decide
        // whether each entry acts.
        for (int i = 0; i < Encounter.Enemies.Count; i++)
        {
            Sort temp = new Sort(false, BattleManager.SortAgi(Encounter.Enemies[i].Data), i);
            agiList.Add(temp);
        }
        for (int i = 0; i < BattleManager.Party.Length; i++)
        {
            if (BattleManager.Party[i] != null)
            {
                Sort temp = new Sort(true, BattleManager.SortAgi(BattleManager.Party[i].BattleParameter), i);
                agiList.Add(temp);
            }
        }
        agiList.Sort((a, b) => b.Agi - a.Agi);

        // Becomes true once any enemy has acted this turn; in isSenseiMonster mode it switches on
        // the extra roll for every later enemy.
        bool isKoudouMonster = false;
        for (int i = 0; i < agiList.Count; ++i)
        {
            if (!agiList[i].Player || !isSenseiMonster) //暴走魔族の時は味方は行動しない
            {
                if (agiList[i].Player) // プレイヤー側の攻撃
                {
                    // continue also skips the victory and lose checks at the end of the loop body
                    // for that entry.
                    if(BattleManager.Party[agiList[i].Number] == null)
                    {
                        continue;
                    }

                    bool isBattleableTimestop = (TimeStop == 0 || BattleManager.Party[agiList[i].Number].BattleParameter.IsActiveInTimeStop);//時間停止中ではない　もしくは　時間停止中でも動ける

                    if (BattleManager.ActionEnable(BattleManager.Party[agiList[i].Number].BattleParameter) && isBattleableTimestop)
                    {
                        BattleStatusWindow.SetCommandOpen(agiList[i].Number);

                        // 行動選択
                        switch (InputCommands[agiList[i].Number].SelectedCommand)
                        {
                            case SelectedCommand.Attack: // 戦う
                                if (!RPGSceneManager.SkillManager.IsEnableFirstAttack(RPGSceneManager.BattleManager.Party[agiList[i].Number].BattleParameter) && !RPGSceneManager.BattleManager.Party[agiList[i].Number].BattleParameter.IsSensei)
                                {
                                    yield return Attack(agiList[i].Number, InputCommands[agiList[i].Number].Target);
                                }
                                break;

                            case SelectedCommand.Magic: // 魔法
                                if (!RPGSceneManager.BattleManager.Party[agiList[i].Number].BattleParameter.IsSenseiMagic)
                                {
                                    yield return Magic(agiList[i].Number, InputCommands[agiList[i].Number].Target, InputCommands[agiList[i].Number].MagicClass, InputCommands[agiList[i].Number].Number);
                                }
                                break;
                            case SelectedCommand.RaceCommand:
                                yield return RaceCommand(agiList[i].Number, InputCommands[agiList[i].Number].Target);
                                break;

                            case SelectedCommand.ClassCommand:
                                yield return ClassCommand(agiList[i].Number, InputCommands[agiList[i].Number].Target);
                                break;

                            case SelectedCommand.Item: // アイテム使用
                                yield return Item(agiList[i].Number, InputCommands[agiList[i].Number].Target, InputCommands[agiList[i].Number].Item);
                                break;

                            case SelectedCommand.Run: // 逃げる
                                yield return Run(agiList[i].Number, isSenseiPlayer);
                                break;

                            default:
                                break;
                        }
                        // A short pause after each member who acted. The label is cleared next,
                        // whether or not the member acted.
                        yield return new WaitForSeconds(0.1f / BattleSpeed);
                    }
                    BattleStatusWindow.SetCommand(agiList[i].Number, "");
                }
                else if(!agiList[i].Player && isSenseiPlayer) //味方が仲間の味方な時に、敵は攻撃しない
                {

                }
                else // 敵側の攻撃
                {
                    // Reached only for enemies when isSenseiPlayer is false. An enemy acts when
                    // ActionEnable allows it and time is not stopped; in isSenseiMonster mode, the
                    // roll below is added once another enemy has acted this turn.
                    bool isGroupBattleable = BattleManager.ActionEnable(Encounter.Enemies[agiList[i].Number].Data);
                    if (isSenseiMonster && isKoudouMonster)
                    {
                        isGroupBattleable = isGroupBattleable && (UnityEngine.Random.Range(0, 2)) == 0; //非協同行動タイプの仲間の味方は半分の確率で行動しない。
                    }
                    if (isGroupBattleable && TimeStop == 0)
                    {


                        // One of the enemy's actions is drawn uniformly and run with
                        // RPGSceneManager and the enemy's index.
                        int action = UnityEngine.Random.Range(0, Encounter.Enemies[agiList[i].Number].Action.Count);
                        yield return Encounter.Enemies[agiList[i].Number].Action[action].Action(RPGSceneManager, agiList[i].Number);
                        isKoudouMonster = true;
                    }
                }
            }


            // 瀕死状態・勝利・敗北の判定
            RefleshCondition();
            // Re-checked after every fighter, so a decisive hit mid-turn ends the turn at once,
            // without the remaining fighters acting.
            UpdateTargetMenu();
            CheckVictory();
            CheckLose();

            if (victory)
            {
                StartCoroutine(Victory());
                yield break;
            }

            if (lose)
            {
                StartCoroutine(Lose());
                yield break;
            }
        }

        // A pause before the end-of-turn effects, which are skipped entirely while time is
        // stopped.
        yield return new WaitForSeconds(0.5f / BattleSpeed);

        // 時間停止中以外, 行動が1ターン終わったときに使用する処理
        if (TimeStop == 0)
        {
            // 状態異常持ちの毒麻痺を参照して、ダメージを与える
            // 眠り、麻痺の状態を参照して、解除判定を行う
            
            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                // 味方参照
                if (BattleManager.Party[i] != null)
                {
                    switch (BattleManager.Party[i].BattleParameter.Condition)
                    {
                        // 「麻痺」の場合、毎ターン解除判定
                        case Condition.まひ:
                            // A paralysed member recovers when Random.Range(0, 8) returns 0, a 1
                            // in 8 chance. A sleeping one recovers below on 0, 1 or 2, a 3 in 8
                            // chance. The 0.8 s message pauses are not divided by BattleSpeed.
                            if (UnityEngine.Random.Range(0, 8) < 1)
                            {
                                BattleManager.Party[i].BattleParameter.Condition = Condition.ふつう;
                                string str = Localize.Get("BATTLE_MESSAGE_PARALYZE_RECOVER", Local.OTHER);
                                str = str.Replace("{name}", BattleManager.Party[i].CharaName);
                                SystemMessage = str;
                                yield return new WaitForSeconds(0.8f);
                                RefleshCondition();
                            }
                            break;

                        // 「眠り」の場合、毎ターン解除判定
                        case Condition.ねむり:
                            if (UnityEngine.Random.Range(0, 8) < 3)
                            {
                                BattleManager.Party[i].BattleParameter.Condition = Condition.ふつう;
                                string str = Localize.Get("BATTLE_MESSAGE_SLEEP_RECOVER", Local.OTHER);
                                str = str.Replace("{name}", BattleManager.Party[i].CharaName);
                                SystemMessage = str;
                                yield return new WaitForSeconds(0.8f);
                                RefleshCondition();
                            }
                            break;
                    }
                }
                
            }

            bool isWaitRecover = false;

            // Enemies roll the same recovery chances. Living auto-healing enemies start
            // EnemyRecover in parallel, which takes 1.8 / BattleSpeed (0.3 + 1.5), and one shared
            // 2 / BattleSpeed wait below covers all of them.
            for (int i = 0; i < Encounter.Enemies.Count; i++)
            {
                // 敵の状態異常判定
                switch (Encounter.Enemies[i].Data.Condition)
                {
                    // 「麻痺」の場合、毎ターン解除判定
                    case Condition.まひ:
                        if (UnityEngine.Random.Range(0, 8) < 1)
                        {
                            Encounter.Enemies[i].Data.Condition = Condition.ふつう;
                            string str = Localize.Get("BATTLE_MESSAGE_PARALYZE_RECOVER", Local.OTHER);
                            str = str.Replace("{name}", Encounter.Enemies[i].Name);
                            SystemMessage = str;
                            yield return new WaitForSeconds(0.8f);
                            RefleshCondition();
                        }
                        break;

                    // 「眠り」の場合、毎ターン解除判定
                    case Condition.ねむり:
                        if (UnityEngine.Random.Range(0, 8) < 3)
                        {
                            Encounter.Enemies[i].Data.Condition = Condition.ふつう;
                            string str = Localize.Get("BATTLE_MESSAGE_SLEEP_RECOVER", Local.OTHER);
                            str = str.Replace("{name}", Encounter.Enemies[i].Name);
                            SystemMessage = str;
                            yield return new WaitForSeconds(0.8f);
                            RefleshCondition();
                        }
                        break;
                }

                // 敵の自動回復判定
                if (!Encounter.Enemies[i].Data.Dead && Encounter.Enemies[i].Data.AutoHeal != 0)
                {
                    isWaitRecover = true;
                    StartCoroutine(EnemyRecover(i, Encounter.Enemies[i].Data.AutoHeal));
                }
            }

            if (isWaitRecover)
            {
                yield return new WaitForSeconds(2f / BattleSpeed);
            }

            RefleshCondition();

            for (int i = 0; i < Encounter.Enemies.Count; i++)
            {
                // 敵の状態異常判定
                switch (Encounter.Enemies[i].Data.Condition)
                {
                    // 「毒」のダメージを与えるフラグをたてる
                    case Condition.どく:
                        wait = true;
                        // Poison takes half of MaxHP rounded up, capped at 255: MaxHP 9 gives 5,
                        // 30 gives 15, 1000 gives 255. EnemyDamage runs in parallel for each
                        // poisoned enemy, and wait triggers one shared pause below.
                        int poisonDamage = Mathf.Min((Encounter.Enemies[i].Data.MaxHP + 1) / 2, 255);
                        StartCoroutine(EnemyDamage(i, poisonDamage, false));
                        break;
                }
            }

            for (int i = 0; i < BattleManager.Party.Length; i++)
            {
                // プレイヤーの状態異常判定
                if (BattleManager.Party[i] != null && BattleManager.Party[i].BattleParameter.Condition == Condition.どく)
                {
                    wait = true;
                    // A poisoned member loses MaxHP / 8 rounded up: 40 gives 5, 41 gives 6.
                    // PlayerDamage halves this again in easy mode.
                    StartCoroutine(PlayerDamage(i, (BattleManager.Party[i].BattleParameter.MaxHP + 7) / 8, false));
                }
            }
        }

        // 計算中に敵が倒れる演出
        if (wait)
        {
            // 1.5 / BattleSpeed matches the pause inside EnemyDamage; EnemyDead then awards EXP
            // and plays the deaths. victory is set by CheckVictory in EnemyDeadCo, and lose by
            // CheckLose in PlayerDead.
            yield return new WaitForSeconds(1.5f / BattleSpeed);
            yield return EnemyDead();
            if (victory)
            {
                StartCoroutine(Victory());
                yield break;
            }

            if (lose)
            {
                StartCoroutine(Lose());
                yield break;
            }
        }

        // The stop counts down once per turn: from 3, the next turns end at 2, then 1, and at 1
        // the message is shown and the setter receives 0, which resumes BGM. Otherwise the value
        // drops by one; at 0 it becomes -1, which the setter stores as 0.
        if (TimeStop == 1)
        {
            TimeStop--;
            SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE5", Local.OTHER);

            yield return new WaitForSeconds(1f / BattleSpeed);
        }
        else
        {
            TimeStop--;
        }

        battleSpeedAnimator.gameObject.SetActive(false);

        // The next input phase starts with default arguments, so isSenseiPlayer and
        // isSenseiMonster only shape the first turn of a battle.
        StartCoroutine(UpdateWhenBattle());
        yield return null;
    }

    /// <summary>
    ///  戦闘の勝利処理
    /// </summary>
    IEnumerator Victory()
    {
        // TimeStop = 0 uses the setter, so a stop still running is ended and BGM resumes just
        // before DestroyBgm stops it for the victory ME.
        TimeStop = 0;
        battleSpeedAnimator.gameObject.SetActive(false);
        BattleStatusWindow.CommandNameReset();

        BattleImageController.PlayerVictory();
        MenuTarget.gameObject.SetActive(false);
        AudioManager.DestroyBgm();
        AudioManager.PlayME(VictoryME);
        int exp;
        // Easy mode doubles the EXP gathered by EnemyDeadCo, for example 120 becomes 240. The
        // doubled value is both shown and passed to level-up.
        if (GameManager.IsEasyMode)
        {
            exp = expGet * 2;
        }
        else
        {
            exp = expGet;
        }

        SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE6", Local.OTHER);
        yield return new WaitForSeconds(1f / BattleSpeed);
        SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE7", Local.OTHER).Replace("{num}", StringWidthConverter.ConvertToFullWidth(exp.ToString()));
        while (true)
        {
            // Uses IsPressed, not a trigger, so a decide or cancel key still held passes this wait
            // at once; cancel held for fast-forward is one such key.
            if (PlayerInputManager.DecideIsPressed || PlayerInputManager.CancelIsPressed)
            {
                yield return new WaitForSeconds(1f / BattleSpeed);
                break;
            }
            yield return null;
        }

        yield return BattleLevelUpManager.LevelUpJudgeCo(exp);

        // No item drop when IsRunEnemy is set; the level-up step always runs first.
        if (!IsRunEnemy)
        {
            yield return BattleTreasureManager.ItemDropCo(Encounter);
        }

        // CloseBattle() deactivates the object, which also stops any coroutine still running on
        // it.
        CloseBattle();
    }

    /// <summary>
    ///  戦闘の敗北処理
    /// </summary>
    IEnumerator Lose()
    {
        TimeStop = 0;
        battleSpeedAnimator.gameObject.SetActive(false);
        BattleStatusWindow.CommandNameReset();

        SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE8", Local.OTHER);
        yield return new WaitForSeconds(1f / BattleSpeed);
        AudioManager.DestroyBgm();
        yield return new WaitForSeconds(1f / BattleSpeed);
        // The defeat ME goes through PlaySE after the BGM is stopped. The waits add up to 7 /
        // BattleSpeed before input is read.
        AudioManager.PlaySE(LoseME);
        yield return new WaitForSeconds(5f / BattleSpeed);

        while (true)
        {
            // Unlike Victory, a fresh press of decide is needed; a held key does not pass.
            if (PlayerInputManager.DecideTriggered)
            {
                break;
            }
            yield return null;
        }

        // CloseBattle(true) leaves the battle screen active and skips the PartyTopuu restore.
        CloseBattle(true);
    }

    /// <summary>
    ///  このコンポーネントを非アクティブにしたとき
    /// </summary>
    private void OnDisable()
    {
        // Any deactivation, including the end of CloseBattle(false), removes the enemy images;
        // EncountEnemy also clears them before setting up the next battle.
        EnemyImageController.DestroyEnemies();
    }

    /// <summary>
    /// 戦闘用コンポーネントを非アクティブにして通常画面に戻る
    /// </summary>
    public void CloseBattle(bool isActive = false)
    {
        // This assignment adds an empty entry to the log, which EncountEnemy clears at the next
        // battle.
        SystemMessage = "";
        battleSpeedAnimator.gameObject.SetActive(false);
        BattleStatusWindow.CommandNameReset();
        MessageLog.gameObject.SetActive(false);

        ResetBuffTurn();
        ResetBuffBattle();

        // Sleeping members wake up when the battle ends; other conditions stay.
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null)
            {
                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.Condition == Condition.ねむり)
                {
                    RPGSceneManager.BattleManager.Party[i].BattleParameter.Condition = Condition.ふつう;
                }
            }

            // Members kept in PartyTopuu go back to their empty slot and leave PlayableChara, but
            // not after a defeat (isActive): they stay in town, so the party still counts as wiped out.
            // Party and PartyTopuu are both indexed by i, so Party must not be longer than 5.
            if (!isActive && PartyTopuu[i] != null && RPGSceneManager.BattleManager.Party[i] == null && RPGSceneManager.BattleManager.PlayableChara.Contains(PartyTopuu[i]))
            {
                RPGSceneManager.BattleManager.Party[i] = PartyTopuu[i];
                RPGSceneManager.BattleManager.PlayableChara.Remove(PartyTopuu[i]);
            }
        }

        AudioManager.DestroyBgm();
        AudioManager.DestroySE();
        // Setting isEndBattle ends InBattleCo's loop. When isActive is false, deactivating the
        // object stops every coroutine on it, which is how a successful Run ends the turn that
        // called it.
        isEndBattle = true;
        gameObject.SetActive(isActive);
    }

    //***********************************************************

    // =============================
    // 
    // 戦闘中の行動ここから
    //
    // =============================

    /// <summary>
    /// 攻撃処理
    /// </summary>
    IEnumerator Attack(int party, int target)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        string name = BattleManager.Party[party].charaName;
        SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE9", Local.OTHER).Replace("{name}", name);
        // An attacker in Condition.のろい only shows two messages and makes no attack.
        if (BattleManager.Party[party].BattleParameter.Condition == Condition.のろい)
        {
            yield return new WaitForSeconds(0.8f / BattleSpeed);
            SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE10", Local.OTHER).Replace("{name}", name);
            yield return new WaitForSeconds(0.8f / BattleSpeed);
        }
        else
        {
            // A second AttackMotion follows when IsEnableDoubleAttack allows it and the first did
            // not decide the battle. It resolves the same menu index again, so it moves to another
            // enemy if the first target died.
            yield return AttackMotion(party, target);

            // 連続攻撃判定
            if (!victory && !lose && RPGSceneManager.SkillManager.IsEnableDoubleAttack(BattleManager.Party[party].BattleParameter))
            {
                SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE11", Local.OTHER).Replace("{name}", name);
                yield return AttackMotion(party, target);
            }
        }
    }

    /// <summary>
    /// ターゲット対象者の番号を変更する
    /// （２体以上に同じ攻撃がかかるときに向いている）
    /// </summary>
    public void TargetChangeAttack(int party, ref int targetNumber, ref int damage, ref int hit, ref bool isSpecial, bool isKouretsu)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        int count = 0;

        // count becomes the length of the run of adjacent same-name enemies starting at
        // targetNumber: for P, P, P, Q it is 3 from index 0 and 1 from index 3.
        while (true)
        {
            if (Encounter.Enemies.Count > targetNumber + count + 1)
            {
                if (Encounter.Enemies[targetNumber + count].Name == Encounter.Enemies[targetNumber + count + 1].Name)
                {
                    count++;
                }
                else
                {
                    count++;
                    break;
                }
            }
            else
            {
                count++;
                break;
            }
        }

        List<int> sum = new List<int>();
        List<int> getHit = new List<int>();
        List<int> best = new List<int>();
        isSpecial = false;

        for (int i = 0; i < count; i++)
        {
            int target = targetNumber + i;

            sum.Add(0);

            getHit.Add(BattleManager.HitToEnemy(BattleManager.Party[party].BattleParameter, Encounter.Enemies[target].Data));

            best.Add(0);
            // For each run member, hit count and damage are computed against that enemy;
            // EnemySpecialAttack then multiplies the damage by 1.5, truncated (13 becomes 19).
            sum[i] = BattleManager.Damage(BattleManager.Party[party].BattleParameter, Encounter.Enemies[target].Data, getHit[i], isKouretsu);

            if (BattleManager.EnemySpecialAttack(BattleManager.Party[party].BattleParameter, Encounter.Enemies[target]))
            {
                sum[i] = (int)(sum[i] * 1.5f);
                isSpecial = true;
            }
        }

        for (int i = 0; i < count; i++)
        {
            int target = targetNumber + i;

            // Scoring: an enemy in Condition.し scores -999; otherwise it gets +100 if the damage
            // would take all its HP. It then gets +30 in Condition.ふつう, or else +20 if
            // ActionEnable still passes.
            if (Encounter.Enemies[target].Data.Condition == Condition.し)
            {
                best[i] -= 999;
            }
            else if (sum[i] >= Encounter.Enemies[target].Data.HP)
            {
                best[i] += 100;
            }

            if (Encounter.Enemies[target].Data.Condition == Condition.ふつう)
            {
                best[i] += 30;
            }
            else if (BattleManager.ActionEnable(Encounter.Enemies[target].Data))
            {
                best[i] += 20;
            }
        }

        int point = 0;
        // The highest score wins. On ties at 100 or more, the enemy with more HP is preferred; on
        // lower ties, the one with less. HP 20 and 8 with damage 10, both normal, score 30 and
        // 130, so index 1 wins; HP 5 and 9 both score 130, and the tie goes to 9.
        for (int i = 0; i < count; i++)
        {
            if (best[point] < best[i])
            {
                point = i;
            }
            else if (best[point] == best[i] && best[i] >= 100)
            {
                if (Encounter.Enemies[targetNumber + i].Data.HP > Encounter.Enemies[targetNumber + point].Data.HP)
                {
                    point = i;
                }
            }
            else if (best[point] == best[i])
            {
                if (Encounter.Enemies[targetNumber + i].Data.HP < Encounter.Enemies[targetNumber + point].Data.HP)
                {
                    point = i;
                }
            }
        }
        // The chosen offset, its damage and its hit count are returned through the ref parameters.
        targetNumber += point;
        damage = sum[point];
        hit = getHit[point];
    }

    /// <summary>
    /// 攻撃モーション
    /// </summary>
    IEnumerator AttackMotion(int party, int target)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        // The menu index is resolved to an enemy index first; TargetChangeAttack may then move it
        // within that enemy's same-name run.
        int targetNumber = TargetNumber(target);

        int damage=0;
        int hit=0;

        bool isSpecial = false;

        // isKouretsu, passed to Damage, is true from the skill, or when the weapon is IsTouteki or
        // a bow.
        bool isKouretsu = BattleManager.Party[party].BattleParameter.SkillManager.IsEnableAttackFromKouretsu(BattleManager.Party[party].BattleParameter);

        if (BattleManager.Party[party].BattleParameter.AttackWeapon != null)
        {
            isKouretsu = isKouretsu || BattleManager.Party[party].BattleParameter.AttackWeapon.IsTouteki || BattleManager.Party[party].BattleParameter.AttackWeapon.WeaponKind == WeaponKind.Bow;
        }

        bool isCritical = false;

        // 試供品の剣はダメージ固定
        if(BattleManager.Party[party].BattleParameter.AttackWeapon == oldSword)
        {
            // oldSword always deals 1 hit for 1 damage, keeps the target from TargetNumber and can
            // never be critical.
            hit = 1;
            damage = 1;
        }
        else
        {
            TargetChangeAttack(party, ref targetNumber, ref damage, ref hit , ref isSpecial, isKouretsu);

            // A 1 in 32 critical raises the attacker's atkBuffTurn and lowers the target's
            // defBuffTurn by one. Damage is recalculated with the same hit count and special
            // bonus, then both counters are restored, so the change affects only this damage
            // value.
            if (UnityEngine.Random.Range(0, 32) == 0)
            {
                BattleManager.Party[party].BattleParameter.atkBuffTurn++;
                Encounter.Enemies[targetNumber].Data.defBuffTurn--;

                damage = BattleManager.Damage(BattleManager.Party[party].BattleParameter, Encounter.Enemies[targetNumber].Data, hit, isKouretsu);

                if (BattleManager.EnemySpecialAttack(BattleManager.Party[party].BattleParameter, Encounter.Enemies[targetNumber]))
                {
                    damage = (int)(damage * 1.5f);
                }

                isCritical = true;

                BattleManager.Party[party].BattleParameter.atkBuffTurn--;
                Encounter.Enemies[targetNumber].Data.defBuffTurn++;
            }
        }

        BattleImageController.PlayAnime(party, "PlayerAttackZenshin");

        bool isTouteki = false;
        if (BattleManager.Party[party].BattleParameter.AttackWeapon != null)
        {
            // Projectile weapons use the same weapon test as isKouretsu, without the skill, to
            // show ToutekiController's effect before each hit.
            if (BattleManager.Party[party].BattleParameter.AttackWeapon.IsTouteki || BattleManager.Party[party].BattleParameter.AttackWeapon.WeaponKind == WeaponKind.Bow)
            {
                isTouteki = true;
            }
        }

        yield return new WaitForSeconds(0.1f / BattleSpeed);

        AudioClip audioClipAttack;
        if (BattleManager.Party[party].BattleParameter.AttackWeapon == null)
        {
            audioClipAttack = AttackSE;
        }
        else
        {
            audioClipAttack = BattleManager.Party[party].BattleParameter.AttackWeapon.AttackSE;
        }

        // Reverb is on for a critical's first hit only. The loop turns it off after the first
        // pass, and it is turned off again after the animations.
        if (isCritical)
        {
            AudioManager.EnableReverb = true;
        }

        if (hit > 0)
        {
            bool isHitAnime = false;

            // Each hit shows the projectile effect and its pause, plays the hit sound, flashes
            // twice on a critical's first hit, and replays the attack animation from the second
            // hit on. EnemyHit starts once with the total hit count, so the enemy side animates
            // all hits in one call.
            for (int i = 0; i < hit; i++)
            {
                if (isTouteki)
                {
                    toutekiController.ToutekiEffectOpen(party, targetNumber);
                    yield return new WaitForSeconds(0.09f / BattleSpeed);
                }

                AudioManager.PlaySE(audioClipAttack);

                if (isCritical && i == 0)
                {
                    StartCoroutine(Flash(new Color(1, 1, 1, 0.5f)));
                }

                if (i > 0)
                {
                    BattleImageController.PlayAnime(party, "PlayerAttackHit");
                }
                yield return new WaitForSeconds(0.03f / BattleSpeed);

                if (isCritical && i == 0)
                {
                    StartCoroutine(Flash(new Color(1, 1, 1, 0.5f)));
                }

                if (!isHitAnime)
                {
                    StartCoroutine(EnemyHit(targetNumber, hit));
                    isHitAnime = true;
                }

                if (!isTouteki)
                {
                    yield return new WaitForSeconds(0.09f / BattleSpeed);
                }
                AudioManager.EnableReverb = false;
            }

            // A single hit adds 0.2 / BattleSpeed before the attacker steps back.
            if (hit == 1)
            {
                yield return new WaitForSeconds(0.2f / BattleSpeed);
            }
            BattleImageController.PlayAnime(party, "PlayerAttackKoutai");
            yield return new WaitForSeconds(0.3f / BattleSpeed);
            EnemyImageController.PlayAnime(targetNumber, "EnemyHitKoutai");

            yield return new WaitForSeconds(0.2f / BattleSpeed);
        }
        else
        {
            AudioManager.EnableReverb = false;
            AudioManager.PlaySE(MissSE);
            yield return new WaitForSeconds(0.3f / BattleSpeed);
            BattleImageController.PlayAnime(party, "PlayerAttackKoutai");
            yield return new WaitForSeconds(0.3f / BattleSpeed);
        }

        // The backdrop is set back to black in case a flash is still showing.
        RPGSceneManager.BattleSystem.BackgroundColor = Color.black;
        AudioManager.EnableReverb = false;

        if (hit != 0)
        {
            if (isCritical)
            {
                SystemMessage = Localize.Get("BATTLE_PARTY_ACTION16", Local.OTHER);
                yield return new WaitForSeconds(1f / BattleSpeed);
            }

            // EnemyDamage subtracts the HP and waits; the critical message comes first.
            yield return EnemyDamage(targetNumber, damage, isSpecial);

            // IsEnableKubikiri gives a further StatusAttack roll with Condition.し on a target that
            // survived the damage; success sets its HP to 0.
            if (RPGSceneManager.SkillManager.IsEnableKubikiri(BattleManager.Party[party].BattleParameter) && !Encounter.Enemies[targetNumber].Data.Dead)
            {
                if (BattleManager.StatusAttack(BattleManager.Party[party].BattleParameter, Encounter.Enemies[targetNumber].Data, Condition.し))
                {
                    Encounter.Enemies[targetNumber].Data.HP = 0;
                    SystemMessage = Localize.Get("BATTLE_PARTY_ACTION17", Local.OTHER).Replace("{enemy}", Encounter.Enemies[targetNumber].Name);
                    yield return new WaitForSeconds(0.8f / BattleSpeed);
                }
            }

            if (BattleManager.Party[party].BattleParameter.AttackWeapon != null)
            {
                // A weapon whose ConditionAttack is not ふつう rolls StatusAttack on a surviving
                // target. On success, its BattleEffect is spawned at the enemy's position under
                // EnemyImageController with the animator speed matched to BattleSpeed. The
                // weapon's BattleMessage is then shown with {name} replaced, and the condition is
                // applied only after both pauses.
                Condition weaponCondition = BattleManager.Party[party].BattleParameter.AttackWeapon.ConditionAttack;
                if(weaponCondition != Condition.ふつう)
                {
                    if (!Encounter.Enemies[targetNumber].Data.Dead && 
                        BattleManager.StatusAttack(BattleManager.Party[party].BattleParameter, Encounter.Enemies[targetNumber].Data, weaponCondition))
                    {

                        GameObject weaponConditionEffect = Instantiate(BattleManager.Party[party].BattleParameter.AttackWeapon.BattleEffect, Encounter.EnemiesPosition[targetNumber], Quaternion.identity, EnemyImageController.transform);
                        weaponConditionEffect.gameObject.transform.localPosition = Encounter.EnemiesPosition[targetNumber];
                        weaponConditionEffect.GetComponent<Animator>().SetFloat("speed", BattleSpeed);
                        yield return new WaitForSeconds(1f / BattleSpeed);
                        string str = BattleManager.Party[party].BattleParameter.AttackWeapon.BattleMessage.Replace("{name}", Encounter.Enemies[targetNumber].Name);
                        SystemMessage = str;
                        yield return new WaitForSeconds(1f / BattleSpeed);
                        Encounter.Enemies[targetNumber].Data.Condition = weaponCondition;
                        RefleshCondition();
                    }
                }
            }
        }
        else
        {
            yield return EnemyMiss(targetNumber);
        }
        // EnemyDead awards EXP for every newly dead enemy, not only this target.
        yield return EnemyDead();
        yield return null;
    }

    /// <summary>
    /// 光る
    /// </summary>
    public IEnumerator MagicFlash(Color color, bool isPlayingSE = true)
    {
        // Takes 1.6 / BattleSpeed in total (0.3, two 0.5 flash intervals, 0.3). Item calls it with
        // isPlayingSE false, so its flash has no MagicSE.
        if (isPlayingSE)
        {
            AudioManager.PlaySE(MagicSE);
        }
        yield return new WaitForSeconds(0.3f / BattleSpeed);

        for (int i = 0; i < 2; i++)
        {
            StartCoroutine(Flash(color));
            yield return new WaitForSeconds(0.5f / BattleSpeed);
        }
        yield return new WaitForSeconds(0.3f / BattleSpeed);

    }

    /// <summary>
    /// 画面を光らせる
    /// </summary>
    IEnumerator Flash(Color color)
    {
        BattleSystem BattleSystem = RPGSceneManager.BattleSystem;
        BattleSystem.BackgroundColor = color;
        // WaitForSeconds runs on scaled time, so multiplying by Time.timeScale keeps the flash at
        // about 0.2 real seconds at any fast-forward speed: at scale 4 it waits 0.8 scaled
        // seconds.
        yield return new WaitForSeconds(0.2f * Time.timeScale);
        BattleSystem.BackgroundColor = Color.black;
    }

    /// <summary>
    /// 魔法処理
    /// </summary>
    IEnumerator Magic(int party, int target, MagicClass magicClass, int number)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        MagicManager MagicManager = RPGSceneManager.MagicManager;

        // MP is indexed by number / 3: numbers 0 to 2 use MP[0], and number 7 uses MP[2].
        int magicLevel = number / 3;

        Magic[] listMagic;

        // An unknown MagicClass falls back to the mage list.
        switch (magicClass)
        {
            case MagicClass.Mage:
                listMagic = MagicManager.MageMagic;
                break;

            case MagicClass.Priest:
                listMagic = MagicManager.PriestMagic;
                break;

            case MagicClass.Hero:
                listMagic = MagicManager.HeroMagic;
                break;

            default:
                listMagic = MagicManager.MageMagic;
                break;
        }

        string name = BattleManager.Party[party].charaName;
        // The cast is announced before the checks, so a curse, silence or empty MP slot still uses
        // up the turn with a message.
        SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE12", Local.OTHER).Replace("{name}", name).Replace("{magic}", listMagic[number].Name);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");

        if (BattleManager.Party[party].BattleParameter.Condition == Condition.のろい)
        {
            yield return new WaitForSeconds(1f / BattleSpeed);
            SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE13", Local.OTHER);
            yield return new WaitForSeconds(1f / BattleSpeed);
        }
        else if (BattleManager.Party[party].BattleParameter.Condition == Condition.ちんもく)
        {
            yield return new WaitForSeconds(1f / BattleSpeed);
            SystemMessage = Localize.Get("BATTLE_MAGIC_SILENCE", Local.OTHER);
            yield return new WaitForSeconds(1f / BattleSpeed);
        }
        else if (BattleManager.Party[party].BattleParameter.MP[magicLevel] <= 0)
        {
            yield return new WaitForSeconds(1f / BattleSpeed);

            SystemMessage = Localize.Get("BATTLE_MAGIC_NO_MP", Local.OTHER);
            yield return new WaitForSeconds(1f / BattleSpeed);
        }
        else
        {
            // MP is spent after the flash and before the spell's BattleAction runs with this
            // member and target.
            yield return MagicFlash(listMagic[number].Color);
            BattleManager.Party[party].BattleParameter.MP[magicLevel]--;
            yield return listMagic[number].BattleAction(RPGSceneManager, party, target);
            
        }

        yield return null;
    }

    /// <summary>
    /// 敵攻撃ヒット
    /// </summary>
    public IEnumerator EnemyHit(int targetNumber, int hit)
    {
        // A hit count of 0 plays nothing and only yields one frame.
        if (hit != 0)
        {
            EnemyImageController.PlayHit(targetNumber, hit);
            yield return new WaitForSeconds(0.7f / BattleSpeed);
        }
        yield return null;
    }

    /// <summary>
    /// 敵攻撃外れ
    /// </summary>
    public IEnumerator EnemyMiss(int targetNumber, bool isGuard = false)
    {
        EnemyImageController.PlayMiss(targetNumber, isGuard);
        yield return new WaitForSeconds(1.5f / BattleSpeed);
    }

    /// <summary>
    /// 敵ダメージ
    /// </summary>
    public IEnumerator EnemyDamage(int targetNumber, int damage, bool isWeak = false)
    {
        // The damage number is shown and the HP lowered at once, then a log line with the name, HP
        // key and amount is added. Callers that run this in parallel wait out its 1.5 /
        // BattleSpeed pause.
        EnemyImageController.PlayDamage(targetNumber, damage, isWeak);
        Encounter.Enemies[targetNumber].Data.HP -= damage;
        string log = Encounter.Enemies[targetNumber].Name + " " + Localize.Get("HP_KEY", Local.OTHER) + " -" + damage;
        systemMessageLog.Add(log);

        yield return new WaitForSeconds(1.5f / BattleSpeed);

        yield return null;
    }

    /// <summary>
    /// 敵回復
    /// </summary>
    public IEnumerator EnemyRecover(int targetNumber, int recover)
    {
        // HP rises before the 0.3 pause, and the recovery number appears after it; the whole call
        // takes 1.8 / BattleSpeed.
        Encounter.Enemies[targetNumber].Data.HP += recover;
        string log = Encounter.Enemies[targetNumber].Name + " " + Localize.Get("HP_KEY", Local.OTHER) + " +" + recover;
        systemMessageLog.Add(log);

        yield return new WaitForSeconds(0.3f / BattleSpeed);
        EnemyImageController.PlayRecover(targetNumber, recover);

        yield return new WaitForSeconds(1.5f / BattleSpeed);
        yield return null;
    }

    /// <summary>
    /// 敵死亡
    /// </summary>
    IEnumerator EnemyDeadCo(bool isGetExp)
    {
        // Status images are refreshed first. An enemy counts as newly dead when Data.Dead is set
        // while its image is still active. Its EXP is added only when isGetExp is true, and the
        // death sound plays once per call however many enemies die together.
        bool deadClap = false;
        RefleshCondition();
        for (int i = 0; i < Encounter.Enemies.Count; i++)
        {
            if (Encounter.Enemies[i].Data.Dead && EnemyImageController.EnemyImagesList[i].active)
            {
                if (isGetExp)
                {
                    expGet += Encounter.Enemies[i].Data.Exp;
                }

                EnemyImageController.DeathEnemy(i);

                if (!deadClap)
                {
                    AudioManager.PlaySE(EnemyDeadSE);
                    deadClap = true;
                }
            }
        }

        // When anything died, this call also updates the victory flag.
        if (deadClap)
        {
            CheckVictory();
            yield return new WaitForSeconds(0.66f / BattleSpeed);
        }
        // 倒れた時の処理
        yield return null;
    }

    /// <summary>
    /// 戦利品ありの敵死亡処理
    /// </summary>
    public IEnumerator EnemyDead()
    {
        yield return EnemyDeadCo(true);
    }

    /// <summary>
    /// 戦利品なしの敵死亡処理
    /// </summary>
    public IEnumerator EnemyDeadNoExp()
    {
        yield return EnemyDeadCo(false);
    }

    /// <summary>
    /// 敵死亡
    /// </summary>
    public IEnumerator EnemyHide()
    {
        bool deadClap = false;
        // Same scan as EnemyDeadCo, with HideEnemy instead of DeathEnemy, and without EXP, sound
        // or the status refresh.
        for (int i = 0; i < Encounter.Enemies.Count; i++)
        {
            if (Encounter.Enemies[i].Data.Dead && EnemyImageController.EnemyImagesList[i].active)
            {
                EnemyImageController.HideEnemy(i);

                if (!deadClap)
                {
                    deadClap = true;
                }
            }
        }

        if (deadClap)
        {
            CheckVictory();
            yield return new WaitForSeconds(0.66f / BattleSpeed);
        }
        // 倒れた時の処理
        yield return null;
    }

    /// <summary>
    /// プレイヤー攻撃ヒット
    /// </summary>
    public IEnumerator PlayerHit(int party, int hit)
    {
        if (hit != 0)
        {
            // Plays the enemy attack sound and the hit animation; a hit count of 0 does nothing
            // beyond one frame.
            AudioManager.PlaySE(EnemyAttackSE);
            BattleImageController.PlayHit(party, hit);
            yield return new WaitForSeconds(0.1f / BattleSpeed);
        }
        yield return null;
    }

    /// <summary>
    /// プレイヤー攻撃外れ
    /// </summary>
    public IEnumerator PlayerMiss(int party, bool isGuard = false)
    {
        BattleImageController.PlayMiss(party, isGuard);
        yield return new WaitForSeconds(1.5f / BattleSpeed);
    }

    /// <summary>
    /// プレイヤーダメージ
    /// </summary>
    public IEnumerator PlayerDamage(int party, int damage, bool isResist = false)
    {
        // Easy mode halves damage, rounding up: 7 becomes 4, 1 stays 1, 0 stays 0. The halved
        // value is the one shown and logged.
        if (GameManager.IsEasyMode)
        {
            damage = (1 + damage) / 2;
        }

        RPGSceneManager.BattleManager.Party[party].BattleParameter.HP -= damage;
        string log = RPGSceneManager.BattleManager.Party[party].CharaName + " " + Localize.Get("HP_KEY", Local.OTHER) + " -" + damage;
        systemMessageLog.Add(log);

        // The status window updates before the damage number appears 0.3 / BattleSpeed later.
        RefleshBattleStatusWindow();

        yield return new WaitForSeconds(0.3f / BattleSpeed);

        BattleImageController.PlayDamage(party, damage, isResist);

        yield return new WaitForSeconds(1.5f / BattleSpeed);

        // A member left dead goes through PlayerDead, which updates the lose flag. Otherwise, a
        // member whose RaceCommand is exactly CommandHeroRace runs BreakLightning; the test uses
        // GetType equality, so subclasses do not match.
        if (RPGSceneManager.BattleManager.Party[party].BattleParameter.Dead)
        {
            yield return PlayerDead();
        }
        else if (RPGSceneManager.BattleManager.Party[party].BattleParameter.RaceCommand.GetType() == typeof(CommandHeroRace))
        {
            yield return ((CommandHeroRace)RPGSceneManager.BattleManager.Party[party].BattleParameter.RaceCommand).BreakLightning(RPGSceneManager, party);
        }
        yield return null;
    }

    /// <summary>
    /// プレイヤー回復
    /// </summary>
    public IEnumerator PlayerRecover(int party, int recover)
    {
        // Mirror of EnemyRecover for a party member, with the status window refreshed at once.
        RPGSceneManager.BattleManager.Party[party].BattleParameter.HP += recover;
        string log = RPGSceneManager.BattleManager.Party[party].CharaName + " " + Localize.Get("HP_KEY", Local.OTHER) + " +" + recover;
        systemMessageLog.Add(log);

        RefleshBattleStatusWindow();

        yield return new WaitForSeconds(0.3f / BattleSpeed);

        BattleImageController.PlayRecover(party, recover);

        yield return new WaitForSeconds(1.5f / BattleSpeed);
        yield return null;
    }

    /// <summary>
    /// プレイヤー死亡
    /// </summary>
    public IEnumerator PlayerDead()
    {
        // Clears the command label of every dead member, waits a frame, then sets lose through
        // CheckLose; UpdateTrun reads that flag after the current fighter.
        BattleImageController.SetCondition();

        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null)
            {
                if (RPGSceneManager.BattleManager.Party[i].BattleParameter.Dead)
                {
                    BattleStatusWindow.SetCommand(i, "");
                }
            }
        }
        yield return null;

        CheckLose();
    }

    /// <summary>
    /// プレイヤーとエネミーのダメージを演出
    /// </summary>
    public IEnumerator PlayerAndEnemyDamage(int party, int pDamage, int target, int eDamage)
    {
        Coroutine enumeratorPlayer = null;
        Coroutine enumeratorEnemy = null;

        bool waitPlayer = false;
        bool waitEnemy = false;

        // Either side is skipped when its damage is 0. The player damage starts first and the
        // enemy damage 0.3 / BattleSpeed later, each as a separate coroutine. Yielding each
        // Coroutine waits for it to finish, so with both present the call ends after about 1.8 /
        // BattleSpeed, a little longer if the member dies.
        if (pDamage != 0)
        {
            waitPlayer = true;
            enumeratorPlayer = StartCoroutine(PlayerDamage(party, pDamage));
            yield return new WaitForSeconds(0.3f / BattleSpeed);
        }

        if (eDamage != 0)
        {
            waitEnemy = true;
            enumeratorEnemy = StartCoroutine(EnemyDamage(target, eDamage));
        }

        if (waitPlayer)
        {
            yield return enumeratorPlayer;
        }
        if (waitEnemy)
        {
            yield return enumeratorEnemy;
        }
    }

    /// <summary>
    /// 画面を更新
    /// </summary>
    public void RefleshCondition()
    {
        // Redraws both sides' condition images and the status window. It then blanks the command
        // label of every empty slot and of every member for whom ActionEnable is false.
        BattleImageController.SetCondition();
        EnemyImageController.SetCondition();
        RefleshBattleStatusWindow();

        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] == null)
            {
                BattleStatusWindow.SetCommand(i, "");
            }
            else if (!RPGSceneManager.BattleManager.ActionEnable(RPGSceneManager.BattleManager.Party[i].BattleParameter))
            {
                BattleStatusWindow.SetCommand(i, "");
            }
        }
    }

    /// <summary>
    /// 勝利判定
    /// </summary>
    void CheckVictory()
    {
        // True only when every enemy is dead; an empty enemy list also counts as a victory.
        bool victoryFlag = true;
        foreach (Enemy enemy in Encounter.Enemies)
        {
            victoryFlag = victoryFlag && enemy.Data.Dead;
        }
        victory = victoryFlag;
    }

    /// <summary>
    /// 敗北判定
    /// </summary>
    void CheckLose()
    {
        // Empty slots are ignored. The result is true when each non-null member is dead, and also
        // when every slot is empty.
        bool loseFlag = true;
        foreach (BattlePlayer player in RPGSceneManager.BattleManager.Party)
        {
            if (player != null)
            {
                loseFlag = loseFlag && player.BattleParameter.Dead;
            }
        }
        lose = loseFlag;
    }

    /// <summary>
    /// 行動前の種族特技とバトル中行動前に行う特技の実行
    /// </summary>
    IEnumerator PreRaceCommand(int party, int target)
    {
        // PreRaceCommand and PreClassCommand run in UpdateTrun's pre-phase, and RaceCommand and
        // ClassCommand in the agility phase, so a race or class command gets both calls in one
        // turn.
        yield return RPGSceneManager.BattleManager.Party[party].BattleParameter.RaceCommand.PreBattleAction(RPGSceneManager, party, target);
    }

    /// <summary>
    /// 行動前の職業特技とバトル中行動前に行う特技の実行
    /// </summary>
    IEnumerator PreClassCommand(int party, int target)
    {
        yield return RPGSceneManager.BattleManager.Party[party].BattleParameter.ClassCommand.PreBattleAction(RPGSceneManager, party, target);
    }

    /// <summary>
    /// 種族特技の実行
    /// </summary>
    IEnumerator RaceCommand(int party, int target)
    {
        yield return RPGSceneManager.BattleManager.Party[party].BattleParameter.RaceCommand.BattleAction(RPGSceneManager, party, target);
    }

    /// <summary>
    /// 職業特技の実行
    /// </summary>
    IEnumerator ClassCommand(int party, int target)
    {
        yield return RPGSceneManager.BattleManager.Party[party].BattleParameter.ClassCommand.BattleAction(RPGSceneManager, party, target);
    }

    /// <summary>
    /// アイテムの実行
    /// </summary>
    IEnumerator Item(int party, int target, Item item)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        string name = BattleManager.Party[party].charaName;
        // Only an item of ItemKind.Item with a battle-usable Magic does anything, and it is
        // removed from BattleManager.Items when used, not when chosen. With the IsMedicine skill
        // and a MagicAll set, MagicAll replaces Magic. Any other item shows a message after a 1.2
        // / BattleSpeed pause and is kept.
        SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE14", Local.OTHER).Replace("{name}", name).Replace("{item}", item.NameItem);

        RPGSceneManager.BattleSystem.BattleImageController.PlayAnime(party, "PlayerMagic");

        if (item.ItemKind == ItemKind.Item && item.Magic != null && item.Magic.Battle)
        {
            yield return MagicFlash(item.Magic.Color, false);
            BattleManager.Items.Remove(item);

            if (RPGSceneManager.SkillManager.IsMedicine(BattleManager.Party[party].BattleParameter) && item.MagicAll != null)
            {
                yield return item.MagicAll.BattleAction(RPGSceneManager, party, target);
            }
            else
            {
                yield return item.Magic.BattleAction(RPGSceneManager, party, target);
            }
        }
        else
        {
            yield return new WaitForSeconds(1.2f / BattleSpeed);
            SystemMessage = Localize.Get("BATTLE_NONE_SKILL", Local.OTHER);
            yield return new WaitForSeconds(1.2f / BattleSpeed);
        }
    }

    /// <summary>
    /// 行動前の逃走処理
    /// </summary> 
    IEnumerator PreRun(int party)
    {
        // Run has no pre-phase effect; this only waits one frame.
        yield return null;
    }

    /// <summary>
    /// 逃走するかの判定を行う。逃走に成功した場合、戦闘を終了する。
    /// </summary>
    IEnumerator Run(int party, bool isSensei = false)
    {
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        BattleParameterBase BattleParameter = BattleManager.Party[party].BattleParameter;
        string name = BattleManager.Party[party].charaName;

        // runValue is Level + AGI + LUC minus twice LevelEnemies, plus 10 with IsUpRunRate. Escape
        // succeeds when runValue is at least Random.Range(0, 20), a value from 0 to 19. Level 5,
        // AGI 8 and LUC 4 against LevelEnemies 6 give 5, so 6 of the 20 rolls succeed. A value of
        // 19 or more always succeeds, and a negative one only with isSensei. The non-short-circuit
        // | draws the random number even when isSensei is true.
        int runValue = BattleParameter.Level + BattleParameter.AGI + BattleParameter.LUC - Encounter.LevelEnemies - Encounter.LevelEnemies;
        if (RPGSceneManager.SkillManager.IsUpRunRate(BattleParameter))
        {
            runValue += 10;
        }
        if (runValue >= UnityEngine.Random.Range(0, 20) | isSensei)
        {
            // The message depends on whether the party has exactly one member.
            if (BattleManager.NumberPartyMember == 1)
            {
                SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE15", Local.OTHER).Replace("{name}", name);
            }
            else
            {
                SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE16", Local.OTHER).Replace("{name}", name);
            }
            IsRun = true;
            AudioManager.PlaySE(RunSE);
            BattleImageController.PlayerRun();
            yield return new WaitForSeconds(3f / BattleSpeed);
            // CloseBattle() deactivates the object, which stops this turn's coroutines. A failed
            // attempt only shows two messages, and the turn goes on.
            CloseBattle();
        }
        else
        {
            SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE17", Local.OTHER).Replace("{name}", name);
            yield return new WaitForSeconds(0.8f / BattleSpeed);
            SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE18", Local.OTHER).Replace("{name}", name);
            yield return new WaitForSeconds(0.8f / BattleSpeed);
        }
    }


    /// <summary>
    /// 画面を揺らす
    /// </summary>
    public void Quake()
    {
        StartCoroutine(QuakeCo());
    }

    /// <summary>
    /// 背景を揺らす
    /// </summary>
    IEnumerator QuakeCo()
    {
        // Ten cycles of 4 units up and 4 down, each half lasting 0.05 / BattleSpeed, so about 1 /
        // BattleSpeed in all. Assigning a Vector2 sets z to 0, and the shake ends at the origin.
        for (int i = 0; i < 10; i++)
        {
            backObj.localPosition = Vector2.up * 4;
            yield return new WaitForSeconds(0.05f / BattleSpeed);
            backObj.localPosition = Vector2.down * 4;
            yield return new WaitForSeconds(0.05f / BattleSpeed);
        }
        backObj.localPosition = Vector2.zero;
    }

    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    private void Update()
    {

    }
}
