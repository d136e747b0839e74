/*
 * Runs the title screen. Start fixes the frame rate, picks the language and plays that language's
 * intro video. It also dresses a dummy character with a random class and race, and describes that
 * class. Update waits for the first gamepad button or keyboard key. LoadGame then stops the video,
 * plays the dummy's animation, darkens the mask in three steps and loads RPGScene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class TitleManager : MonoBehaviour {
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private GameObject mask;
    /// <summary>
    /// Set on the first press so Update starts LoadGame only once.
    /// </summary>
    private bool isPressedAnyKey;
    [SerializeField] private Image mask2;
    [SerializeField] private Color maskColor1;
    [SerializeField] private Color maskColor2;
    [SerializeField] private Color maskColor3;
    [SerializeField] private GameObject loadingObj;
    [SerializeField] private List<VideoClip> videoClips = new List<VideoClip>();

    [SerializeField] private BattlePlayerImage playerImage;
    [SerializeField] private BattlePlayer battlePlayerDummy;
    [SerializeField] private TextMeshProUGUI calssDescription;

    /// <summary>
    /// Matches any gamepad button; both actions are read only through triggered in Update.
    /// </summary>
    private InputAction _pressAnyKeyAction = new InputAction(type : InputActionType.PassThrough, binding : "<Gamepad>/<Button>", interactions : "Press");
    // もし "Any Key" に相当するキーがない場合は、Keyboard用のキーも追加しておくとよいでしょう。
    private InputAction _pressAnyKeyBoardAction = new InputAction(type : InputActionType.PassThrough, binding : "<Keyboard>/anyKey", interactions : "Press");

    /// <summary>
    /// Input actions report nothing until enabled, so they follow the component's enabled state.
    /// </summary>
    private void OnEnable()
    {
        _pressAnyKeyAction.Enable();
        _pressAnyKeyBoardAction.Enable();
    }

    private void OnDisable()
    {
        _pressAnyKeyAction.Disable();
        _pressAnyKeyBoardAction.Disable();
    }

    private void Start() {
        // vSync is switched off because Unity ignores targetFrameRate while vSyncCount is nonzero.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        isPressedAnyKey = false;
        mask2.color = maskColor1;
        loadingObj.SetActive(false);
        if (videoPlayer != null) {
            // Audio track 0 of the video follows GameManager.VolumeBGM.
            videoPlayer.SetDirectAudioVolume(0, GameManager.VolumeBGM);
        }

        // Language priority is as follows. A non-default Platform forces JP. Otherwise stored data
        // is used unless it is Local.OTHER. Failing that comes the Steam Deck UI language, then
        // the system language, and EN in any other case.
        var local = Localize.LoadLocalizeData();

        if (GameManager.Platform != default) {
            Localize.SetLocalize(Local.JP);
        }
        else if (local != Local.OTHER) {
            Localize.SetLocalize(local);
        }
        else {
            // Steam's UI language is used only when Steam is initialised and running on a Steam
            // Deck; unrecognised names fall back to EN.
            if (SteamManager.Initialized && Steamworks.SteamUtils.IsSteamRunningOnSteamDeck())
            {
                switch (Steamworks.SteamUtils.GetSteamUILanguage())
                {
                    case "japanese":
                        Localize.SetLocalize(Local.JP);
                        break;
                    case "english":
                        Localize.SetLocalize(Local.EN);
                        break;
                    case "french":
                        Localize.SetLocalize(Local.FR);
                        break;
                    case "german":
                        Localize.SetLocalize(Local.DE);
                        break;
                    case "koreana":
                        Localize.SetLocalize(Local.KO);
                        break;
                    case "schinese":
                        Localize.SetLocalize(Local.ZH_CN);
                        break;
                    case "tchinese":
                        Localize.SetLocalize(Local.ZH_TW);
                        break;
                    default:
                        Localize.SetLocalize(Local.EN);
                        break;
                }
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                Localize.SetLocalize(Local.JP);
            }
            else if (Application.systemLanguage == SystemLanguage.English)
            {
                Localize.SetLocalize(Local.EN);
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                Localize.SetLocalize(Local.ZH_TW);
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                Localize.SetLocalize(Local.ZH_CN);
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                Localize.SetLocalize(Local.FR);
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                Localize.SetLocalize(Local.DE);
            }
            else if (Application.systemLanguage == SystemLanguage.Korean)
            {
                Localize.SetLocalize(Local.KO);
            }
            else
            {
                Localize.SetLocalize(Local.EN);
            }
        }
        
        // videoClips is indexed by the Local enum's numeric value, so its order must match the
        // enum, with an entry for every locale that can be chosen.
        videoPlayer.clip = videoClips[(int)Localize.Local];
        videoPlayer.Play();
        mask.SetActive(false);

        // Integer Random.Range excludes its maximum, giving ClassJob 0–8 and Race 0–2; a せんし that
        // is not ヒューマン is rolled again.
        do
        {
            battlePlayerDummy.BattleParameter.ClassJob = (ClassJob)Random.Range(0, 9);
            battlePlayerDummy.BattleParameter.Race = (Race)Random.Range(0, 3);
        } while (battlePlayerDummy.BattleParameter.ClassJob == ClassJob.せんし && battlePlayerDummy.BattleParameter.Race != Race.ヒューマン);
        // defaultColor is indexed by race, so it needs one entry per Race value.
        battlePlayerDummy.ImageNumber = battlePlayerDummy.BattleParameter.ClassParameter.defaultColor[(int)battlePlayerDummy.BattleParameter.Race];

        // For these four classes the name and skill are masked with placeholder marks.
        if (battlePlayerDummy.BattleParameter.ClassJob == ClassJob.にんじゃ || battlePlayerDummy.BattleParameter.ClassJob == ClassJob.さむらい || battlePlayerDummy.BattleParameter.ClassJob == ClassJob.パラディン || battlePlayerDummy.BattleParameter.ClassJob == ClassJob.けんじゃ)
        {
            calssDescription.text = "？？？";
            calssDescription.text += "<indent=70>" + Localize.Get("KEY_SKILL") + ": ？？？";
        }
        else
        {
            calssDescription.text = battlePlayerDummy.BattleParameter.ClassParameter.ClassJobName;
            // Rows use TextMeshPro indent tags to align values at 70, with CRLF line breaks.
            calssDescription.text += "<indent=70>" + Localize.Get("KEY_SKILL") + ": " + battlePlayerDummy.BattleParameter.ClassCommand.CommandName + "</indent>\r\n";
            calssDescription.text += Localize.Get("IN_BATTLE") + "<indent=70>" + battlePlayerDummy.BattleParameter.ClassCommand.DescriptionBattle + "</indent>\r\n";
            calssDescription.text += Localize.Get("IN_FIELD") + "<indent=70>" + battlePlayerDummy.BattleParameter.ClassCommand.DescriptionField + "</indent>";
        }
    }

    private void Update() {
        // Either action counts as the press; any later press is ignored through isPressedAnyKey.
        if (_pressAnyKeyAction.triggered || _pressAnyKeyBoardAction.triggered) {
            if (!isPressedAnyKey) {
                isPressedAnyKey = true;
                StartCoroutine(LoadGame());
            }
        }
    }

    private IEnumerator LoadGame() {
        videoPlayer.Stop();
        loadingObj.SetActive(true);
        playerImage.SetImagesAndWeapon(battlePlayerDummy, false);
        // Plays state PlayerED2 on layer 0 from its start.
        playerImage.Animator.Play("PlayerED2", 0, 0);
        // The mask steps through maskColor2, maskColor3 and black, 0.05, 0.05 and 0.2 seconds
        // apart, before loading starts.
        mask2.color = maskColor2;
        yield return new WaitForSeconds(0.05f);
        mask2.color = maskColor3;
        yield return new WaitForSeconds(0.05f);
        mask2.color = Color.black;
        yield return new WaitForSeconds(0.2f);
        var async = SceneManager.LoadSceneAsync("RPGScene");
        // Activation is held back for two seconds while loading runs, so the loading screen stays
        // up at least that long even if loading finishes sooner.
        async.allowSceneActivation = false;
        yield return new WaitForSeconds(2);
        async.allowSceneActivation = true;
    }
}
