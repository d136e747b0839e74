/*
 * Holds the player's option settings (control device, retro graphics, BGM and SE volume, cursor
 * and battle speed, and two command flags) and keeps them in GameManager, which each property
 * reads and writes. Setters clamp values or apply them to scene components. Loading goes through
 * these same setters, so loaded values are clamped and applied just as menu changes are. Awake
 * loads the shared config file, and SaveData writes both a named file and that shared file.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using Defines.Map;
using BrewedInk.CRT;
using CRT;
using Defines.Privavo.Audio;
using UnityEngine.Rendering.PostProcessing;

public class ConfigManager : MonoBehaviour
{
    [SerializeField] CRTCameraBehaviour crt = default;
    [SerializeField] PostProcessLayer postProcessLayer = default;
    [SerializeField] UnityEngine.U2D.PixelPerfectCamera pixelPerfectCamera = default;
    [SerializeField] private AudioSource audioSourceBGM = default;
    [SerializeField] private AudioSource audioSourceBGMIntro = default;
    [SerializeField] private AudioSource audioSourceSE = default;
    [SerializeField] private Menu mainMenu = default;

    /// <summary>
    /// Defaults used by ResetConfig, and the fallbacks ES3.Load returns when a key is missing from
    /// the file.
    /// </summary>
    private const ControlDevice DEFAULT_CONTROL_DEVICE = ControlDevice.GamePad;
    private const bool DEFAULT_RETRO_GRAPHIC = false;
    private const int DEFAULT_VOLUME_BGM = 3;
    private const int DEFAULT_VOLUME_SE = 3;
    private const int DEFAULT_CURSOR_SPEED = 3;
    private const int DEFAULT_BATTLE_SPEED = 3;
    private const bool DEFAULT_REMEMBER_COMMAND = false;
    private const bool DEFAULT_SWITCH_DECIDE_KEY = false;


    public ControlDevice ControlDevice { get { return GameManager.ControlDevice; } set { GameManager.ControlDevice = value; } }
    /// <summary>
    /// Maps three ControlDevice values to localized labels from the OTHER table; any other value
    /// gives an empty string.
    /// </summary>
    public string ControlDeviceName
    {
        get
        {
            switch (ControlDevice)
            {
                case ControlDevice.GamePad:
                    return Localize.Get("KEY_GAMEPAD", Local.OTHER);
                case ControlDevice.キーボード:
                    return Localize.Get("KEY_KEYBOARD", Local.OTHER);
                case ControlDevice.ＷＡＳＤキー:
                    return Localize.Get("KEY_WASD", Local.OTHER);
                default:
                    return "";
            }
        }
    }
    public bool RetroGraphic
    {
        get
        {
            return GameManager.RetroGraphic;
        }
        set
        {
            GameManager.RetroGraphic = value;

            // The CRT effect and post-processing follow the flag together; these serialized
            // references must be assigned, since ResetConfig and the load in Awake both run this
            // setter.
            crt.enabled = value;
            postProcessLayer.enabled = value;
            pixelPerfectCamera.enabled = false;
        }
    }
    public int VolumeBGM
    {
        get
        {
            return GameManager.VolumeBGMint;
        }
        set
        {
            // Stored as a step from 0 to 7, so 9 becomes 7 and -1 becomes 0; both the intro and
            // loop BGM sources then get the level GameManager.VolumeBGM gives for that step, so
            // they play at the same volume.
            GameManager.VolumeBGMint = Mathf.Clamp(value, 0, 7);
            audioSourceBGM.volume = GameManager.VolumeBGM;
            audioSourceBGMIntro.volume = GameManager.VolumeBGM;
        }
    }
    public int VolumeSE
    {
        get
        {
            return GameManager.VolumeSEint;
        }
        set
        {
            // Same 0 to 7 clamp as the BGM volume, applied to the single SE source.
            GameManager.VolumeSEint = Mathf.Clamp(value, 0, 7);
            audioSourceSE.volume = GameManager.VolumeSE;
        }
    }
    public int CursorSpeed
    {
        get
        {
            return GameManager.CursorSpeed;
        }
        set
        {
            // Clamped to 0..7; when a main menu is assigned, it is asked to re-read its parameters
            // through SetParameter.
            GameManager.CursorSpeed = Mathf.Clamp(value, 0, 7);
            if (mainMenu != null)
            {
                mainMenu.SetParameter();
            }
        }
    }
    public int BattleSpeed
    {
        get
        {
            return GameManager.BattleSpeed;
        }
        set
        {
            GameManager.BattleSpeed = Mathf.Clamp(value, 0, 7);
        }
    }
    public bool IsRememberCommand
    {
        get
        {
            return GameManager.IsRememberCommand;
        }
        set
        {
            GameManager.IsRememberCommand = value;
        }
    }
    public bool IsSwitchDecideKey
    {
        get
        {
            return GameManager.IsSwitchDecideKey;
        }
        set
        {
            GameManager.IsSwitchDecideKey = value;
        }
    }


    /// <summary>
    /// Each default goes through its property, so the effects and audio volumes update at once, not
    /// only the stored values.
    /// </summary>
    public void ResetConfig()
    {
        ControlDevice = DEFAULT_CONTROL_DEVICE;
        RetroGraphic = DEFAULT_RETRO_GRAPHIC;
        VolumeBGM = DEFAULT_VOLUME_BGM;
        VolumeSE = DEFAULT_VOLUME_SE;
        CursorSpeed = DEFAULT_CURSOR_SPEED;
        BattleSpeed = DEFAULT_BATTLE_SPEED;
        IsRememberCommand = DEFAULT_REMEMBER_COMMAND;
        IsSwitchDecideKey = DEFAULT_SWITCH_DECIDE_KEY;
    }

    /// <summary>
    /// セーブ（オプション用）
    /// </summary>
    public void SaveData(string fileName)
    {
        // The named file and the shared SaveFileConfig.es3 receive the same settings, so the
        // shared file that Awake loads reflects the latest save.
        SaveDataConfig(fileName);
        SaveDataConfig("SaveFileConfig.es3");
    }

    private void SaveDataConfig(string fileName)
    {
        // Files live under the SaveData/ path, e.g. "slot1.es3" becomes "SaveData/slot1.es3".
        string folderPath = "SaveData/" + fileName;

        ES3.Save("ControlDeviceKey", ControlDevice, folderPath);
        ES3.Save("RetroGraphicKey", RetroGraphic, folderPath);
        ES3.Save("VolumeBGMKey", VolumeBGM, folderPath);
        ES3.Save("VolumeSEKey", VolumeSE, folderPath);
        ES3.Save("CursorSpeedKey", CursorSpeed, folderPath);
        ES3.Save("BattleSpeedKey", BattleSpeed, folderPath);
        ES3.Save("IsRememberCommandKey", IsRememberCommand, folderPath);
        ES3.Save("IsSwitchDecideKeyKey", IsSwitchDecideKey, folderPath);
    }

    /// <summary>
    /// ロード（オプション用）
    /// </summary>
    public void LoadData(string fileName)
    {
        // Only the named file is read; unlike saving, the shared file is left alone here.
        LoadDataConfig(fileName);
    }

    private void LoadDataConfig(string fileName)
    {
        string folderPath = "SaveData/" + fileName;

        // Each key falls back to its default when absent, so a file that lacks some keys still
        // loads; values then pass through the setters, so a stored volume of 12 is clamped to 7.
        ControlDevice = ES3.Load("ControlDeviceKey", folderPath, DEFAULT_CONTROL_DEVICE);
        RetroGraphic = ES3.Load("RetroGraphicKey", folderPath, DEFAULT_RETRO_GRAPHIC);
        VolumeBGM = ES3.Load("VolumeBGMKey", folderPath, DEFAULT_VOLUME_BGM);
        VolumeSE = ES3.Load("VolumeSEKey", folderPath, DEFAULT_VOLUME_SE);
        CursorSpeed = ES3.Load("CursorSpeedKey", folderPath, DEFAULT_CURSOR_SPEED);
        BattleSpeed = ES3.Load("BattleSpeedKey", folderPath, DEFAULT_BATTLE_SPEED);
        IsRememberCommand = ES3.Load("IsRememberCommandKey", folderPath, DEFAULT_REMEMBER_COMMAND);
        IsSwitchDecideKey = ES3.Load("IsSwitchDecideKeyKey", folderPath, DEFAULT_SWITCH_DECIDE_KEY);
    }

    private void Awake()
    {
        // Restores the last saved options on wake; this runs the RetroGraphic and volume setters,
        // so the referenced components must already be assigned.
        LoadData("SaveFileConfig.es3");
    }

    private void Update()
    {
    }
}
