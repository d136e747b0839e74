/*
 * Keeps game-wide settings and counters in static fields that any script can read without a
 * reference. It also turns the stored integer settings into the volumes, cursor frame count and
 * battle speed multiplier the rest of the game uses. The MonoBehaviour instance fixes the frame
 * rate on start and adds real elapsed time to the play-time counter every frame.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static Platform Platform = Platform.DLsite;
    public static bool IsTrial = true;
    public static bool IsEarlyAccess = true;
    public static int FloorNumTrial = 3;    
    public static bool IsEasyMode = false;
    public static ControlDevice ControlDevice = ControlDevice.GamePad;    
    public static bool RetroGraphic = false;
    public static int VolumeBGMint = 3;
    public static int VolumeSEint = 3;
    public static int CursorSpeed = 3;
    public static int BattleSpeed = 3;

    public const string CHUDAN_FILE_NAME = "SaveFileTemp.es3";
    public const string AUTO_FILE_NAME = "SaveFileAuto.es3";
    public const string CONFIG_FILE_NAME = "SaveFileConfig.es3";
    public const string LOCALIZE_FILE_NAME = "Localize.es3";
    public static int LoadDataNum = 0;
    public static double TimeCounter = 0;    
    public static bool IsRememberCommand = false;    
    public static bool IsSwitchDecideKey = false;
    public static string TimeCounterText
    {
        get
        {
            return TimeCounter2Text(TimeCounter);
        }
    }
    
    /// <summary>
    /// Drops the fraction and formats the time as hours, then two-digit minutes and seconds; 3725.9
    /// seconds gives 1:02:05, and hours are neither padded nor capped.
    /// </summary>
    public static string TimeCounter2Text(double time)
    {
        int timeInt = (int)time;
        int h = timeInt / 3600;
        int m = (timeInt % 3600) / 60;
        int s = timeInt % 60;
        return h.ToString() + ":" + m.ToString("D2") + ":" + s.ToString("D2");
    }
    public static DateTime LastSaveTime = new DateTime();
    
    /// <summary>
    /// Scales the stored setting by 1/7, so 7 gives 1.0 and the default 3 gives about 0.43.
    /// </summary>
    public static float VolumeBGM
    {
        get { return GameManager.VolumeBGMint * 1.0f / 7f; }
    }

    public static float VolumeSE
    {
        get { return GameManager.VolumeSEint * 1.0f / 7f; }
    }
    
    /// <summary>
    ///  フレームごとに動く速さ：値が大きいほど遅い
    /// </summary>
    public static int CursorSpeedFrame
    {
        get
        {
            // Speed 0 returns a very large count of 99999 frames; otherwise each step of speed
            // subtracts 6, so the default 3 gives 42 frames.
            if (GameManager.CursorSpeed == 0)
                return 99999;
            else
                return 60 - GameManager.CursorSpeed * 6;
        }
    }  
    
    /// <summary>戦闘のスピード</summary>
    public static float BattleSpeedFloat
    {
        get
        {
            // Settings 0 to 7 map to 1.0 through 2.5, and anything else falls back to 1.0.
            switch(GameManager.BattleSpeed)
            {
                case 0: return 1f;
                case 1: return 1.2f;
                case 2: return 1.4f;
                case 3: return 1.6f;
                case 4: return 1.8f;
                case 5: return 2f;
                case 6: return 2.2f;
                case 7: return 2.5f;
                default: return 1f;
            }
        }
    } 

    private void Start()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }
    
    private void Update()
    {
        // Unscaled time keeps counting while Time.timeScale is changed or zero.
        GameManager.TimeCounter += Time.unscaledDeltaTime;    
    }
}
