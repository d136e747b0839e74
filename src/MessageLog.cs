/*
 * Paged viewer for BattleSystem.SystemMessageLog. OpenLog activates the object and starts a
 * coroutine that pauses the game with Time.timeScale 0 and blocks battle-window input, then polls
 * each frame: decide, cancel or menu closes the log, right and left turn pages. CloseLog undoes
 * the pause and the input block. The coroutine waits only with yield return null, which still
 * advances while timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// 戦闘メッセージログ
/// </summary>
public class MessageLog : MonoBehaviour
{
    /// <summary>
    /// ログ画面表示中か
    /// </summary>
    public bool IsOnLog
    {
        get
        {
            // True only while the paging loop runs; IsOpenLog below reflects the object's active
            // state instead.
            return isOnLog;
        }
    }

    /// <summary>
    /// ログ表示中か
    /// </summary>
    public bool IsOpenLog
    {
        get
        {
            return this.gameObject.activeInHierarchy;
        }
    }

    /// <summary>
    /// 管理者
    /// </summary>
    public RPGSceneManager RPGSceneManager;

    /// <summary>
    /// ログ画面用のテキスト
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI logText;

    /// <summary>
    /// ログ画面用のタイトルテキスト
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI logTitleText;

    private bool isOnLog;
    /// <summary>
    /// 1ページに表示する数
    /// </summary>
    private int line = 20;
    /// <summary>
    /// ページ上限
    /// </summary>
    private int pageMax;
    /// <summary>
    /// 現在のページ数
    /// </summary>
    private int page = 0;
    /// <summary>
    /// メッセージログの取得
    /// </summary>
    private List<string> Messages
    {
        get
        {
            return RPGSceneManager.BattleSystem.SystemMessageLog;
        }
    }

    /// <summary>
    /// ページ数の変更等に伴うlogTextの書き換え
    /// </summary>
    private int Page
    {
        get
        {
            return page;
        }
        set
        {
            // Clamps and re-renders on each change. Example: 45 messages give pageMax 2, and the
            // pages show 0–19, 20–39 and 40–44 with the title reading 3/3 on the last.
            page = Mathf.Clamp(value, 0, pageMax);
            logText.text = "";
            for (int i = page * line; i < Messages.Count && i < (page + 1) * line; i++)
            {
                logText.text += Messages[i] + "\r\n";
            }
            logTitleText.text = Localize.Get("LOG_MESSAGE02", Local.OTHER) + "(" + StringWidthConverter.ConvertToFullWidth((page + 1).ToString()) + "/" + StringWidthConverter.ConvertToFullWidth((pageMax + 1).ToString()) + ")";
        }
    }

    public void OpenLog()
    {
        this.gameObject.SetActive(true);
        // The object must be active before StartCoroutine, since a coroutine cannot start on an
        // inactive object.
        StartCoroutine(OpenLogCo());
    }

    public void CloseLog()
    {
        // Sets timeScale to 1 rather than to any earlier value.
        Time.timeScale = 1f;
        RPGSceneManager.BattleSystem.BattleWindow.IsEnableInput = true;
        isOnLog = false;
        this.gameObject.SetActive(false);
    }

    private IEnumerator OpenLogCo()
    {
        AudioManager.PlayDecideSEForce();
        //ログを表示している間はポーズ
        Time.timeScale = 0f;
        RPGSceneManager.BattleSystem.BattleWindow.IsEnableInput = false;
        isOnLog = true;
        // With an empty log (-1)/20 truncates to 0, so one empty page is shown; opening lands on
        // the newest page.
        pageMax = (Messages.Count - 1) / line;
        Page = pageMax;
        while (isOnLog)
        {
            yield return null;
            // Each close path waits one frame first, while battle-window input is still disabled.
            if (PlayerInputManager.DecideTriggered)
            {
                yield return null;
                CloseLog();
                AudioManager.PlayDecideSEForce();
            }
            else if (PlayerInputManager.CancelTriggered)
            {
                yield return null;
                CloseLog();
                AudioManager.PlayDecideSEForce();
            }
            else if (PlayerInputManager.MenuTriggered)
            {
                yield return null;
                CloseLog();
                AudioManager.PlayDecideSEForce();
            }
            else if (PlayerInputManager.RightTriggered)
            {
                AudioManager.PlayDecideSEForce();
                Page++;
            }
            else if (PlayerInputManager.LeftTriggered)
            {
                AudioManager.PlayDecideSEForce();
                Page--;
            }
        }
    }

    void Start()
    {
        // Starts hidden; OpenLog shows it.
        this.gameObject.SetActive(false);
    }

    void Update()
    {

    }
}
