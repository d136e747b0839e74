/*
 * Plays the ending video and, as the coroutine's own timer crosses fixed marks, shows each
 * companion and then one more party member, one at a time. Each shown member gets a name, race and
 * class caption and a scrolling skill list. The whole roster is then scattered at random, a
 * caption is toggled and the sequence ends. PlayEndingMovie first fills battlePlayers and
 * battlePlayersAll through SetBattlePlayers, and the timed branches read from those lists. Once
 * the game is cleared, holding decide and cancel together for two seconds stops the sequence
 * early, and IsSkip tells the caller which way it ended.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class Ending : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager;

    [SerializeField]
    private Canvas canvas;

    [SerializeField]
    Animator animator;

    [SerializeField]
    VideoPlayer vp;

    [SerializeField]
    GameObject movieObj;

    [SerializeField]
    GameObject maskObj;

    /// <summary>
    /// Filled by SetBattlePlayers with the companions, padded with nulls up to four, and then the
    /// main character. The timed branches read indices 0 to 4.
    /// </summary>
    List<BattlePlayer> battlePlayers = new List<BattlePlayer>();
    /// <summary>
    /// Holds the companions plus every PlayableChara entry, all placed on screen together by
    /// GeneratePlayerRandom.
    /// </summary>
    List<BattlePlayer> battlePlayersAll = new List<BattlePlayer>();

    [SerializeField]
    BattlePlayerImage playerImagePrefab;

    BattlePlayerImage playerImageTemp;

    [SerializeField]
    GameObject playerImageParentObj;

    [SerializeField]
    private TextMeshProUGUI charaName;
    [SerializeField]
    private TextMeshProUGUI charaSkill;

    [SerializeField]
    private RectTransform charaSkillObj;

    #region コールタイミング

    /// <summary>
    /// These are seconds on the loop's accumulated timer, not the video clock. Keys 1 to 5 are nine
    /// seconds apart, one per featured character.
    /// </summary>
    const float TIME_KEY_1 = 63.0f;

    const float TIME_KEY_2 = 72.0f;

    const float TIME_KEY_3 = 81.0f;

    const float TIME_KEY_4 = 90.0f;

    const float TIME_KEY_5 = 99.0f;

    const float TIME_KEY_6 = 108.0f;

    const float TIME_KEY_7 = 211.43f;

    const float TIME_KEY_8 = 218.0f;

    const float TIME_KEY_END = 228.0f;
    #endregion

    [SerializeField]
    private GameObject caption1Obj;
    [SerializeField]
    private TextMeshProUGUI caption1;
    [SerializeField]
    private TextMeshProUGUI caption2;
    [SerializeField]
    private TextMeshProUGUI caption3;
    [SerializeField]
    private TextMeshProUGUI caption4;
    [SerializeField]
    private TextMeshProUGUI caption5;

    [SerializeField]
    private TextMeshKeyIcon skipCaption;


    [SerializeField]
    private GameObject skipObj;
    [SerializeField]
    private Image skipBarBase;
    [SerializeField]
    private Image skipBar;
    /// <summary>
    /// This is the full bar length; skip progress scales the bar's width against it.
    /// </summary>
    private float SizeX => skipBarBase.rectTransform.sizeDelta.x;
    private float SizeY => skipBarBase.rectTransform.sizeDelta.y;


    /// <summary>
    /// Seconds that both buttons must be held continuously to skip.
    /// </summary>
    private float skipTime = 2f;

    public bool IsSkip { get; set; }

    public IEnumerator PlayEndingMovie()
    {
        IsSkip = false;
        // Applies the BGM volume to the video's audio track 0.
        vp.SetDirectAudioVolume(0, AudioManager.VolumeBGM);
        maskObj.SetActive(true);
        movieObj.SetActive(true);
        float time = 0;
        float skipTimer = 0.0f;
        vp.time = 0.0f;
        // Clears portraits left from an earlier run before the lists are rebuilt.
        DestroyPlayerObj();
        SetBattlePlayers();
        SetCharaCaption(null);
        caption1Obj.SetActive(false);

        caption1.text = Localize.Get("ENDING_MOVIE01", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.MainCharacterName);
        caption2.text = Localize.Get("ENDING_MOVIE02", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.MainCharacterName);
        caption3.text = Localize.Get("ENDING_MOVIE03", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.MainCharacterName);
        caption4.text = Localize.Get("ENDING_MOVIE04", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.MainCharacterName);
        caption5.text = Localize.Get("ENDING_MOVIE05", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.MainCharacterName);

        skipCaption.text = Localize.Get("ENDING_MOVIE06", Local.OTHER);

        skipObj.SetActive(false);
        skipBar.rectTransform.sizeDelta = new Vector2(0f, SizeY);

        yield return new WaitForSeconds(1.0f);
        vp.Play();
        animator.enabled = true;
        animator.Play("Ending", 0, 0.0f);
        // The skip UI appears only when the same IsClear flag that gates the hold test below is
        // set.
        skipObj.SetActive(RPGSceneManager.EventFlag.IsClear);
        while (true)
        {
            // While the video still reports time 0, the timer is held at zero and the mask stays
            // on. The mask is hidden once playback advances.
            if (vp.time == 0.0f)
            {
                time = 0;

            }
            else
            {
                maskObj.SetActive(false);
            }


            // The sequence ends after TIME_KEY_END seconds on this timer, whatever the video is
            // doing.
            if (time >= TIME_KEY_END) break;
            // Each mark fires in the one frame whose window [key, key + deltaTime) holds the
            // timer. This works because time grew by this same deltaTime after the last yield. For
            // example, with 62.99 then 63.006 and a 0.016 delta, key 63 fires once. The chain
            // checks the latest key first, so at most one branch runs per frame.
            if (TIME_KEY_8 <= time && time < TIME_KEY_8 + Time.deltaTime)
            {
                caption1Obj.SetActive(false);
            }
            else if (TIME_KEY_7 <= time && time < TIME_KEY_7 + Time.deltaTime)
            {
                Debug.Log("time7");
                caption1Obj.SetActive(true);
            }
            else if (TIME_KEY_6 <= time && time < TIME_KEY_6 + Time.deltaTime)
            {
                // The portrait from the previous mark is not destroyed here, so it stays alongside
                // the scattered roster.
                GeneratePlayerRandom();

            }
            else if (TIME_KEY_5 <= time && time < TIME_KEY_5 + Time.deltaTime)
            {
                DestroyPlayerObj();
                playerImageTemp = GeneratePlayerObj(battlePlayers[4]);
                playerImageTemp.transform.localPosition = new Vector3(4, 0, 0);
                playerImageTemp.Animator.Play("PlayerED1", 0, 0.0f);
            }
            else if (TIME_KEY_4 <= time && time < TIME_KEY_4 + Time.deltaTime)
            {
                DestroyPlayerObj();
                playerImageTemp = GeneratePlayerObj(battlePlayers[3]);
                playerImageTemp.transform.localPosition = new Vector3(4, 0, 0);
                playerImageTemp.Animator.Play("PlayerED1", 0, 0.0f);
            }
            else if (TIME_KEY_3 <= time && time < TIME_KEY_3 + Time.deltaTime)
            {
                DestroyPlayerObj();
                playerImageTemp = GeneratePlayerObj(battlePlayers[2]);
                playerImageTemp.transform.localPosition = new Vector3(4, 0, 0);
                playerImageTemp.Animator.Play("PlayerED1", 0, 0.0f);
            }
            else if (TIME_KEY_2 <= time && time < TIME_KEY_2 + Time.deltaTime)
            {
                DestroyPlayerObj();
                playerImageTemp = GeneratePlayerObj(battlePlayers[1]);
                playerImageTemp.transform.localPosition = new Vector3(4, 0, 0);
                playerImageTemp.Animator.Play("PlayerED1", 0, 0.0f);
            }
            else if (TIME_KEY_1 <= time && time < TIME_KEY_1 + Time.deltaTime)
            {
                DestroyPlayerObj();
                // A null slot still instantiates a blank prefab and clears the caption text.
                playerImageTemp = GeneratePlayerObj(battlePlayers[0]);
                playerImageTemp.transform.localPosition = new Vector3(4, 0, 0);
                playerImageTemp.Animator.Play("PlayerED1", 0, 0.0f);
            }

            yield return null;
            time += Time.deltaTime;
            // Input is read after the yield, so it reflects the new frame. The bar grows linearly:
            // after 1 s of holding it is half of SizeX.
            if (RPGSceneManager.EventFlag.IsClear && PlayerInputManager.DecideIsPressed && PlayerInputManager.CancelIsPressed)
            {
                skipTimer += Time.deltaTime;
                skipBar.rectTransform.sizeDelta = new Vector2(skipTimer / skipTime * SizeX, SizeY);
                if (skipTimer >= skipTime)
                {
                    vp.Stop();
                    IsSkip = true;
                    AudioManager.PlayDecideLargeSE();
                    // After the sound there is a one-second pause before the loop exits.
                    yield return new WaitForSeconds(1f);
                    break;
                }
            }
			else
			{
                // Releasing either button resets progress, which is why the two seconds must be
                // unbroken.
                skipTimer = 0.0f;
                skipBar.rectTransform.sizeDelta = new Vector2(0f, SizeY);
            }
        }
        // Removes any remaining portraits whether the loop ended by time or by skip.
        DestroyPlayerObj();
    }

    /// <summary>
    /// Rebuilds both lists from BattleManager on every call. The Clear calls keep repeat runs from
    /// doubling the entries.
    /// </summary>
    private void SetBattlePlayers()
    {
        battlePlayers.Clear();
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null
                && RPGSceneManager.BattleManager.Party[i] != RPGSceneManager.BattleManager.MainCharacter)
            {
                battlePlayers.Add(RPGSceneManager.BattleManager.Party[i]);
            }
        }
        // Pads with nulls until four entries exist, so two companions give [A, B, null, null,
        // main]. Four or more companions get no padding.
        while (true)
        {
            if (battlePlayers.Count >= 4)
            {
                break;
            }
            battlePlayers.Add(null);
        }
        battlePlayers.Add(RPGSceneManager.BattleManager.MainCharacter);

        battlePlayersAll.Clear();
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] != null
                && RPGSceneManager.BattleManager.Party[i] != RPGSceneManager.BattleManager.MainCharacter)
            {
                battlePlayersAll.Add(RPGSceneManager.BattleManager.Party[i]);
            }
        }
        // PlayableChara entries are appended without the null and main-character filtering applied
        // to the party above.
        for (int i = 0; i < RPGSceneManager.BattleManager.PlayableChara.Count; i++)
        {
            battlePlayersAll.Add(RPGSceneManager.BattleManager.PlayableChara[i]);
        }
    }

    /// <summary>
    /// Parents the instance under playerImageParentObj so DestroyPlayerObj can remove it. The
    /// caption is updated for the same player, or cleared when the player is null.
    /// </summary>
    private BattlePlayerImage GeneratePlayerObj(BattlePlayer battlePlayer)
    {
        BattlePlayerImage pi = Instantiate(playerImagePrefab, playerImageParentObj.transform);
        if (battlePlayer != null)
        {
            pi.SetImagesAndWeapon(battlePlayer, true);
            pi.SetLayerSprite(canvas.sortingLayerID);
        }

        SetCharaCaption(battlePlayer);

        return pi;
    }

    /// <summary>
    /// Places each roster entry on an integer cell with x from 0 to 20 and y from -6 to 6, since
    /// the integer Random.Range upper bound is exclusive. That gives 21 × 13 = 273 cells, and rolls
    /// repeat until a cell is unused, so no two images share a cell.
    /// </summary>
    private void GeneratePlayerRandom()
    {
        List<Vector3Int> randomPositions = new List<Vector3Int>();
        for (int i = 0; i < battlePlayersAll.Count; i++)
        {
            BattlePlayerImage pi = Instantiate(playerImagePrefab, playerImageParentObj.transform);
            pi.SetImagesAndWeapon(battlePlayersAll[i], true);
            pi.SetLayerSprite(canvas.sortingLayerID);
            Vector3Int position;
            do
            {
                position = new Vector3Int(Random.Range(0, 21), Random.Range(-6, 6 + 1), 0);

            } while (randomPositions.Contains(position));
            randomPositions.Add(position);

            pi.transform.localPosition = position;
            pi.Animator.Play("PlayerED2", 0, 0.0f);
        }
    }


    private void DestroyPlayerObj()
    {
        foreach (Transform child in playerImageParentObj.transform)
        {
            // Destroy takes effect at the end of the frame. The null assignment below only drops
            // the reference.
            Destroy(child.gameObject);
        }
        playerImageTemp = null;
    }

    /// <summary>
    /// Null hides both texts and resets the scroll position. A real player fills the texts and
    /// starts both caption coroutines.
    /// </summary>
    private void SetCharaCaption(BattlePlayer battlePlayer)
    {
        if (battlePlayer == null)
        {
            charaName.text = "";
            charaSkill.text = "";
            charaSkillObj.anchoredPosition = Vector2.zero;
            return;
        }
        StartCoroutine(CaptionNameCo());

        // The <indent> tags are TextMesh Pro rich text that line up each value at position 55
        // after its label.
        charaName.text =battlePlayer.charaName + "<indent=0>\r\n" + Localize.Get("RACE_KEY", Local.OTHER) + ":<indent=55>" + battlePlayer.BattleParameter.RaceParameter.RaceName + "<indent=0>\r\n" + Localize.Get("CLASS_KEY", Local.OTHER) + ":<indent=55>" + battlePlayer.BattleParameter.ClassParameter.ClassJobName;
        charaSkill.text = "";
        for (int i = 0; i < battlePlayer.BattleParameter.Skills.Count; i++)
        {
            charaSkill.text += battlePlayer.BattleParameter.Skills[i].SkillNameNoStar + "\r\n";
        }
        // Parks the skill list out of view at y 1000 until ScrollCaptionCo moves it one second
        // later.
        charaSkillObj.anchoredPosition = new Vector2(0, 1000);
        StartCoroutine(ScrollCaptionCo());

    }

    /// <summary>
    /// Hides the name for three seconds, shows it for three, then hides it again.
    /// </summary>
    IEnumerator CaptionNameCo()
    {
        charaName.gameObject.SetActive(false);
        yield return new WaitForSeconds(3f);
        charaName.gameObject.SetActive(true);
        yield return new WaitForSeconds(3f);
        charaName.gameObject.SetActive(false);
    }

    IEnumerator ScrollCaptionCo()
    {
        yield return new WaitForSeconds(1f);
		charaSkillObj.anchoredPosition = new Vector2(0, -270);
		while (true)
		{
            yield return null;
            // Moves up at 80 units per second from -270 until it passes 540, about 810 / 80 ≈ 10
            // seconds.
            charaSkillObj.anchoredPosition += Vector2.up * Time.deltaTime * 80;
            if (charaSkillObj.anchoredPosition.y > 540) break;
		}
	}

    /// <summary>
    /// Hides the video, mask and skip UI. Start calls it, and it can also be called from outside.
    /// </summary>
    public void Close()
    {
        movieObj.SetActive(false);
        maskObj.SetActive(false);
        skipObj.SetActive(false);
    }

    private void Start()
    {
        Close();
        // The animator stays off until PlayEndingMovie enables it and starts the Ending state.
        animator.enabled = false;
    }
}
