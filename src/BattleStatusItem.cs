/*
 * Shows one party member's battle status: name, colored HP over max HP, a condition icon, a
 * command label and two stacked HP bars. UpdateHP sets one bar to the new HP at once and lets a
 * coroutine step the other bar toward it, so each change shows a trailing bar. ResetHP snaps both
 * bars with no animation. Bar widths come from SetTargetLength as a share of rectHpMax's width.
 * The maxHP, HP and condition fields keep the last values so that HpWrite and OnDisable can redraw
 * from them.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleStatusItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI status;
    [SerializeField] private TextMeshProUGUI maxHp;
    [SerializeField] private TextMeshProUGUI playerName;
    [SerializeField] private GameObject barHP;
    [SerializeField] private GameObject subBarHP;
    [SerializeField] private RectTransform rectHpMax;
    [SerializeField] private RectTransform rectHp;
    [SerializeField] private RectTransform rectHpSub;
    [SerializeField] private TextMeshProUGUI HPText;
    [SerializeField] private SpriteRenderer iconCondition;
    [SerializeField] private List<Sprite> conditionSprites;
    [SerializeField] private GameObject commandObj;
    [SerializeField] private GameObject commandObj2;
    [SerializeField] private TextMeshProUGUI commandText;
    [SerializeField] private TextMeshProUGUI commandText2;
    private int maxHP = 1;
    private int HP = 1;
    private Condition nowCondition;
    private int targetLength;
    private int targetLengthSub;

    /// <summary>
    /// ResetHP divides DefaultWait by the battle speed to get wait. The coroutines then pause
    /// wait*5 seconds before moving, which is 0.5 seconds at speed 1. Until ResetHP first runs,
    /// wait stays at 0.001.
    /// </summary>
    private float DefaultWait = 0.1f;
    private float wait = 0.001f;

    /// <summary>
    /// Turns an HP ratio into a whole-unit bar width. Example: with a width of 200 and a ratio of
    /// 0.003, (int)0.6 gives 0, which is raised to 1 so any nonzero HP still shows. A ratio of
    /// exactly 0 stays at 0.
    /// </summary>
    void SetTargetLength(float length)
    {
        targetLength = (int)(rectHpMax.sizeDelta.x * length);
        targetLengthSub = (int)(rectHpMax.sizeDelta.x * length);

        if(length != 0 && targetLength == 0)
        {
            targetLength = 1;
            targetLengthSub = 1;
        }
    }

    int LengthHp
    {
        get
        {
            return (int)rectHp.sizeDelta.x;
        }
        set
        {
            rectHp.sizeDelta = new Vector2(value, rectHpMax.sizeDelta.y);
        }
    }



    int LengthHpSub
    {
        get
        {
            return (int)rectHpSub.sizeDelta.x;
        }
        set
        {
            rectHpSub.sizeDelta = new Vector2(value, rectHpMax.sizeDelta.y);
        }
    }

    public string Status
    {
        get
        {
            return status.text;
        }
        set
        {
            status.text= value;
        }
    }

    public string MaxHP
    {
        get
        {
            return maxHp.text;
        }
        set
        {
            maxHp.text= value;
        }
    }

    public string PlayerName
    {
        get
        {
            return playerName.text;
        }
        set
        {
            playerName.text = value;
        }
    }


    public void UpdateParameter(BattlePlayer battlePlayer)
    {
        if (battlePlayer == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            UpdateHP(battlePlayer.BattleParameter.MaxHP, battlePlayer.BattleParameter.HP, battlePlayer.BattleParameter.Condition);
            PlayerName = battlePlayer.CharaName;
        }
    }

    public void ResetParameter(BattlePlayer battlePlayer)
    {
        if (battlePlayer == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);

            ResetHP(battlePlayer.BattleParameter.MaxHP, battlePlayer.BattleParameter.HP, battlePlayer.BattleParameter.Condition, GameManager.BattleSpeedFloat);
            PlayerName = battlePlayer.CharaName;
        }
    }

    /// <summary>
    /// HP still holds the old value here, so this comparison sets the direction. On a rise, the sub
    /// bar jumps ahead and the main bar grows into it. On a drop, the main bar jumps down and the
    /// sub bar shrinks after it. Equal HP only redraws the text.
    /// </summary>
    public void UpdateHP(int _maxHP, int newHP, Condition condition)
    {
        SetTargetLength((float)newHP / _maxHP);

        if (HP != newHP)
        {
            
            if (HP < newHP)
            {
                subBarHP.GetComponent<Image>().color = new Color32(227, 255, 163, 255);
                LengthHpSub = targetLengthSub;
                // StartCoroutine cannot run on an inactive object, so an inactive item only gets
                // the instant bar change.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(UpdateBarLength());
                }
            }
            else
            {
                subBarHP.GetComponent<Image>().color = new Color32(219, 43, 0, 255);
                LengthHp = targetLength; 
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(UpdateSubBarLength());
                }
            }
        }


        maxHP = _maxHP;
        HP = newHP;
        nowCondition = condition;
        HpWrite(nowCondition);
    }

    /// <summary>
    /// Deactivating the object stops any running bar coroutine, so both bars are snapped to the
    /// stored HP here.
    /// </summary>
    private void OnDisable()
    {
        ResetHP(maxHP, HP, nowCondition, GameManager.BattleSpeedFloat);
    }

    /// <summary>
    /// Sets the stored state and both bars directly. speed also rescales the coroutine pause: speed
    /// 2 gives a wait of 0.05.
    /// </summary>
    public void ResetHP(int _maxHP,int newHP, Condition condition, float speed)
    {
        wait = DefaultWait / speed;
        maxHP = _maxHP;
        HP = newHP;
        SetTargetLength((float)newHP / _maxHP);



        LengthHpSub = targetLengthSub;
        LengthHp = targetLength;
        nowCondition = condition;
        HpWrite(nowCondition);
    }

    void HpWrite(Condition condition)
    {
        nowCondition = condition;


        // Both thresholds include their bound. With a max of 80, 20 HP (0.25) takes the first
        // color, 40 takes the second and 41 stays white. The tag prefixes both text fields.
        if (HP * 1.0f / maxHP <= 0.25)
        {
            Status = "<color=#FF7763>";
            MaxHP = "<color=#FF7763>";
        }
        else if (HP * 1.0f / maxHP <= 0.5)
        {
            Status = "<color=#F3BF3F>";
            MaxHP = "<color=#F3BF3F>";
        }
        else
        {
            Status = "<color=#FFFFFF>";
            MaxHP = "<color=#FFFFFF>";
        }

        Status += HP.ToString();
        MaxHP += "／";
        MaxHP += maxHP.ToString();

        HPText.text = Localize.Get("HP_KEY", Local.OTHER);
        // The condition value indexes conditionSprites directly. When that entry is null, the HP
        // label is shown instead of an icon.
        iconCondition.sprite = conditionSprites[(int)condition];
        HPText.gameObject.SetActive(iconCondition.sprite == null);
    }

    IEnumerator UpdateBarLength()
    {
        // Moves the main bar one unit per pass. The frame loop runs while i < 3/speed, so speed 1
        // waits 3 frames, speed 2 (a bound of 1.5) waits 2 and speed 4 waits 1.
        yield return new WaitForSeconds(wait*5);
        while (true)
        {
            
            if (LengthHp == targetLength)
            {
                yield break;
            }
            else if (LengthHp > targetLength)
            {
                LengthHp--;
                
            }
            else if (LengthHp < targetLength)
            {
                LengthHp++;
            }

            for (int i = 0; i < 3/GameManager.BattleSpeedFloat; i++)
            {
                yield return null;
            }

        }



    }

    /// <summary>
    /// Steps the sub bar the same way. It checks targetLength, which SetTargetLength always sets
    /// equal to targetLengthSub.
    /// </summary>
    IEnumerator UpdateSubBarLength()
    {
        yield return new WaitForSeconds(wait * 5);
        while (true)
        {
            
            if (LengthHpSub == targetLength)
            {
                yield break;
            }
            else if (LengthHpSub > targetLength)
            {
                LengthHpSub--;
                
            }
            else if (LengthHpSub < targetLength)
            {
                LengthHpSub++;
            }
            for (int i = 0; i < 3 / GameManager.BattleSpeedFloat; i++)
            {
                yield return null;
            }

        }



    }

    /// <summary>
    /// An empty name hides the label. The second label is hidden here and only shown by
    /// SetCommandOpen.
    /// </summary>
    public void SetCommand(string commandName)
    {
        commandText.text = commandName;
        commandText2.text = commandName;
        commandObj.SetActive(commandName != "");
        commandObj2.SetActive(false);
    }
    public void SetCommandOpen()
    {
        commandObj2.SetActive(true);
    }
}
