/*
 * Plays two in-game videos over the scene: a short event clip and a longer clip with timed
 * captions. Both start with the mask shown and every caption cleared, set the video audio to the
 * BGM volume, and hide the mask once playback begins. PlayInsertMovie keeps its own time counter
 * and, at fixed timestamps, fills or blanks six caption fields, some with party member names read
 * from BattleManager. Both methods are iterators that must be run as coroutines, and Close hides
 * the movie and mask.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Video;

/// <summary>
/// 挿入ムービー
/// </summary>
public class InsertMovie : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager;
    
    [SerializeField] private VideoPlayer vp;
    [SerializeField] private VideoClip insert;
    [SerializeField] private VideoClip event9F;

    [SerializeField] private TextMeshProUGUI textMeshCenter;
    [SerializeField] private TextMeshProUGUI textMeshLeft1;
    [SerializeField] private TextMeshProUGUI textMeshLeft2;
    [SerializeField] private TextMeshProUGUI textMeshRight1;
    [SerializeField] private TextMeshProUGUI textMeshRight2;
    [SerializeField] private TextMeshProUGUI textMeshBottom;

    [SerializeField] private GameObject movieObj;
    [SerializeField] private GameObject maskObj;
    
    // タイムスタンプ
    private const float TIME_KEY_1 = 0;
    /// <summary>
    /// Timestamps in seconds; keys 15 to 17 fall between earlier keys, and the if-chain in
    /// PlayInsertMovie checks all keys in descending time order rather than by number.
    /// </summary>
    private const float TIME_KEY_2  = 7.03f;
    private const float TIME_KEY_3 = 28.66f;
    private const float TIME_KEY_4 = 35.33f;
    private const float TIME_KEY_5 = 48.83f;
    private const float TIME_KEY_6 = 55.56f;
    private const float TIME_KEY_7 = 67.23f;
    private const float TIME_KEY_8 = 74.1f;
    private const float TIME_KEY_9 = 80.7f;
    private const float TIME_KEY_10 = 94.1f;
    private const float TIME_KEY_11 = 107.63f;
    private const float TIME_KEY_12 = 114.26f;
    private const float TIME_KEY_13 = 122.1f;
    private const float TIME_KEY_14 = 130f;
    private const float TIME_KEY_15 = 45.4f;
    private const float TIME_KEY_16 = 63.96f;
    private const float TIME_KEY_17 = 90.6f;

    /// <summary>
    /// Waits 2.5 seconds behind the mask before starting playback, then 20 seconds before Close;
    /// both waits are fixed times, not read from the clip.
    /// </summary>
    public IEnumerator PlayEventMovie9F()
    {
        maskObj.SetActive(true);
        // Sets direct audio track 0 to the BGM volume so the clip follows the player's volume
        // setting.
        vp.SetDirectAudioVolume(0, AudioManager.VolumeBGM);
        vp.clip =event9F;
        movieObj.SetActive(true);
        vp.time = 0;
        textMeshCenter.text = "";
        textMeshLeft1.text = "";
        textMeshLeft2.text = "";
        textMeshRight1.text = "";
        textMeshRight2.text = "";
        textMeshBottom.text = "";
        yield return new WaitForSeconds(2.5f);
        vp.Play();
        maskObj.SetActive(false);
        yield return new WaitForSeconds(20f);
        Close();
    }

    public IEnumerator PlayInsertMovie()
    {
        maskObj.SetActive(true);
        vp.SetDirectAudioVolume(0, AudioManager.VolumeBGM);

        vp.clip =insert;
        movieObj.SetActive(true);
        // time is a counter separate from vp.time, advanced by Time.deltaTime after each frame,
        // and every caption timing compares against it.
        float time = 0;
        vp.time = 0;
        textMeshCenter.text = "";
        textMeshLeft1.text = "";
        textMeshLeft2.text = "";
        textMeshRight1.text = "";
        textMeshRight2.text = "";
        textMeshBottom.text = "";
        // The one-second wait keeps the cleared screen and the mask up before playback begins.
        yield return new WaitForSeconds(1f);
        vp.Play();
        while (true)
        {            
            // Until the player reports a nonzero time, time is held at 0, so the caption clock
            // starts with the video; once the video has moved, the mask is hidden.
            if (vp.time == 0)
            {
                time = 0;
            }
            else
            {
                maskObj.SetActive(false);
            }
            // Reaching 130 seconds ends the loop and the coroutine; hiding the movie is left to
            // Close.
            if (TIME_KEY_14 <= time)                        
                break;            
            else if (TIME_KEY_13 <= time && time < TIME_KEY_13 + Time.deltaTime)
            {
                // Each branch matches only while time is inside a window one frame's deltaTime
                // wide, starting at its key. At steady frame rates it therefore runs for about one
                // frame, and its text stays up until a later key replaces it. At 60 fps, key 13 at
                // 122.1 matches for time from 122.1 up to about 122.117.
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_12 <= time && time < TIME_KEY_12 + Time.deltaTime)
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                // This bottom line stays up until key 13 at 122.1 clears every field.
                textMeshBottom.text = Localize.Get("INSERT_MOVIE06", Local.OTHER);
            }
            else if (TIME_KEY_11 <= time && time < TIME_KEY_11 + Time.deltaTime)
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = Localize.Get("INSERT_MOVIE05", Local.OTHER);
            }
            else if (TIME_KEY_10 <= time && time < TIME_KEY_10 + Time.deltaTime)
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_17 <= time && time < TIME_KEY_17 + Time.deltaTime)
            {
                // Key 17 at 90.6 is checked here because it lies between keys 9 and 10; it clears
                // the text set at key 9.
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_9 <= time && time < TIME_KEY_9 + Time.deltaTime)
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = Localize.Get("INSERT_MOVIE04", Local.OTHER);
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_8 <= time && time < TIME_KEY_8 + Time.deltaTime) 
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                // The name line and the race line are joined with CRLF; the race shown comes from
                // a fixed localization key, not from the character's data.
                textMeshRight1.text = RPGSceneManager.BattleManager.MainCharacterName + "\r\n" +
                                           Localize.Get("RACE_KEY", Local.OTHER) + ": " +
                                           Localize.Get("RACE_NAME_HUMAN", Local.OTHER);
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_7 <= time && time < TIME_KEY_7 + Time.deltaTime) 
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_16 <= time && time < TIME_KEY_16 + Time.deltaTime)
            {
                // Key 16 at 63.96 blanks the key 6 text ahead of key 7 at 67.23.
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_6 <= time && time < TIME_KEY_6 + Time.deltaTime) 
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = Localize.Get("INSERT_MOVIE03", Local.OTHER);
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_5 <= time && time < TIME_KEY_5 + Time.deltaTime) 
            {
                textMeshCenter.text = "";
                // The third character's name is read from BattleManager when this key is reached,
                // so it reflects whatever name was set before that moment.
                textMeshLeft1.text = RPGSceneManager.BattleManager.ThirdCharacterName + "\r\n" +
                                          Localize.Get("RACE_KEY", Local.OTHER) + ": " +
                                          Localize.Get("RACE_NAME_ELF", Local.OTHER);
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_15 <= time && time < TIME_KEY_15 + Time.deltaTime)
            {
                // Key 15 at 45.4 blanks the key 4 text before key 5 at 48.83 shows the third
                // character.
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_4 <= time && time < TIME_KEY_4 + Time.deltaTime) 
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = Localize.Get("INSERT_MOVIE02", Local.OTHER);
                textMeshBottom.text = "";
            }
            else if (TIME_KEY_3 <= time && time < TIME_KEY_3 + Time.deltaTime) 
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = RPGSceneManager.BattleManager.SecondCharacterName + "\r\n" +
                                    Localize.Get("RACE_KEY", Local.OTHER) + ": " +
                                    Localize.Get("RACE_NAME_ANTHRO", Local.OTHER);
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if(TIME_KEY_2  <= time && time < TIME_KEY_2+ Time.deltaTime)
            {
                textMeshCenter.text = "";
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }
            else if(TIME_KEY_1  <= time && time < TIME_KEY_1+ Time.deltaTime)
            {
                // Because time stays 0 until the video reports progress, this branch matches on
                // every frame before playback starts, keeping the centre caption up.
                textMeshCenter.text = Localize.Get("INSERT_MOVIE01", Local.OTHER);
                textMeshLeft1.text = "";
                textMeshLeft2.text = "";
                textMeshRight1.text = "";
                textMeshRight2.text = "";
                textMeshBottom.text = "";
            }            
            // Yielding before adding deltaTime makes the counter advance by the length of the
            // frame that just finished.
            yield return null;
            time += Time.deltaTime;
        }
    }

    /// <summary>
    /// Hides the movie and mask objects; the VideoPlayer's playback state is not changed here.
    /// </summary>
    public void Close()
    {
        movieObj.SetActive(false);
        maskObj.SetActive(false);
    }

    /// <summary>
    /// Both objects start hidden so that nothing shows until a Play method runs.
    /// </summary>
    private void Start()
    {
        movieObj.SetActive(false);
        maskObj.SetActive(false);
    }
    
    private void Update() {}
}
