/*
 * Awards battle experience and shows each level gained. LevelUpJudgeCo runs LevelUpJudge for each
 * party slot in turn, finishing one before the next, then credits the ExpPlayers list without any
 * display. For a shown member, each gained level gets its own pass. The panel is briefly hidden,
 * stats and spell flags are snapshot into the temp fields, and LevelUpStatusUpdate raises one
 * level. The panel then shows before and after values plus new skills and spells, and waits for
 * Decide or Cancel. The temp fields are shared across those passes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class BattleLevelUpManager : MonoBehaviour
{
    RPGSceneManager rpgSceneManager;
    /// <summary>
    /// Finds the RPGSceneManager on the GameObject named RPGScene on first use and caches it for
    /// later calls.
    /// </summary>
    RPGSceneManager RPGSceneManager
    {
        get
        {
            if (rpgSceneManager == null) { rpgSceneManager = GameObject.Find("RPGScene").GetComponent<RPGSceneManager>(); }
            return rpgSceneManager;
        }
    }

    [SerializeField] private TextMeshProUGUI lvText = null;
    [SerializeField] private TextMeshProUGUI hpBeforeText = null;
    [SerializeField] private TextMeshProUGUI[] paramBeforeText = new TextMeshProUGUI[6];
    [SerializeField] private TextMeshProUGUI hpAfterText = null;
    [SerializeField] private TextMeshProUGUI[] paramAfterText = new TextMeshProUGUI[6];

    /// <summary>
    /// Snapshot of the member's values before the current one-level step. The three magic arrays
    /// hold 18 flags each and are compared with the member's arrays afterwards to find newly
    /// learned spells.
    /// </summary>
    int tempLevel;
    int tempHp;
    int[] tempParam = new int[6];
    private int tempSkillCount;
    private bool[] tempMageMagic = new bool[18];
    private bool[] tempPriestMagic = new bool[18];
    private bool[] tempHeroMagic = new bool[18];

    [SerializeField] GameObject newSkill = null;
    [SerializeField] TextMeshProUGUI newSkillText = null;

    [SerializeField] AudioClip audioLevelUp = null;

    /// <summary>
    /// Starts hidden; the panel only appears while a level-up is being shown.
    /// </summary>
    private void Start()
    {
        this.gameObject.SetActive(false);
    }

    public IEnumerator LevelUpJudgeCo(int exp)
    {
        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            // Yielding the nested enumerator makes this coroutine wait until that member's
            // level-up screens are all dismissed.
            yield return LevelUpJudge(i, exp);
        }

        LevelUpJudgeExpPlayer(exp);
        this.gameObject.SetActive(false);
    }

    void LevelUpJudgeExpPlayer(int exp)
    {
        for (int i = 0; i < RPGSceneManager.BattleManager.ExpPlayers.Count; i++)
        {
            // This local shadows the tempLevel field, so this path leaves the display state
            // untouched. LevelUpStatusUpdate is then called once per level crossed: a rise from
            // Level 2 to 4 gives calls with 3, then 4.
            int tempLevel = RPGSceneManager.BattleManager.ExpPlayers[i].BattleParameter.Level;
            // A Shield equal to BattleManager.Shiawase doubles the experience, so 50 becomes 100,
            // as on the party path.
            if (RPGSceneManager.BattleManager.ExpPlayers[i].BattleParameter.Shield == RPGSceneManager.BattleManager.Shiawase)
            {
                RPGSceneManager.BattleManager.ExpPlayers[i].BattleParameter.Exp += exp * 2;
            }
            else
            {
                RPGSceneManager.BattleManager.ExpPlayers[i].BattleParameter.Exp += exp;
            }
            int afterLevel = RPGSceneManager.BattleManager.ExpPlayers[i].BattleParameter.Level;

            while (true)
            {
                if (tempLevel == afterLevel) break;
                tempLevel++;
                RPGSceneManager.BattleManager.ExpPlayers[i].LevelUpStatusUpdate(tempLevel);
            }
        }
    }

    IEnumerator LevelUpJudge(int party, int exp)
    {
        // Empty slots, members flagged in IsDisableGetEXP and dead members get no experience and
        // no screen.
        if (RPGSceneManager.BattleManager.Party[party] == null)
        {
            this.gameObject.SetActive(false);
            yield break;
        }

        if (RPGSceneManager.BattleSystem.IsDisableGetEXP[party])
        {
            this.gameObject.SetActive(false);
            yield break;
        }

        BattleParameterBase battleParameterParty = RPGSceneManager.BattleManager.Party[party].BattleParameter;
        if (battleParameterParty.Dead)
        {
            this.gameObject.SetActive(false);
            yield break;
        }

        tempLevel = battleParameterParty.Level;
        if (battleParameterParty.Shield == RPGSceneManager.BattleManager.Shiawase)
        {
            battleParameterParty.Exp += exp * 2;
        }
        else
        {
            battleParameterParty.Exp += exp;
        }

        // ExpReflesh runs before Level is compared, so a member whose level did not change leaves
        // here.
        battleParameterParty.ExpReflesh();
        if (tempLevel == battleParameterParty.Level)
        {
            this.gameObject.SetActive(false);
            yield break;
        }

        // One pass per level gained: going from Level 3 to 5 shows Lv3 → Lv4, then Lv4 → Lv5, and
        // ends once tempLevel reaches Level.
        do
        {
            RPGSceneManager.BattleSystem.SystemMessage = "";
            this.gameObject.SetActive(false);
            // Every delay is divided by BattleSpeed, so at speed 2 this 0.05 s gap becomes 0.025
            // s.
            yield return new WaitForSeconds(0.05f / RPGSceneManager.BattleSystem.BattleSpeed);
            AudioManager.PlaySE(audioLevelUp);
            RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE23", Local.OTHER).Replace("{name}", RPGSceneManager.BattleManager.Party[party].charaName);
            this.gameObject.SetActive(true);

            newSkill.SetActive(false);
            // The before values are read ahead of LevelUpStatusUpdate so old and new can be shown
            // side by side.
            tempHp = battleParameterParty.MaxHP;
            tempParam = battleParameterParty.ParameterListHosei;
            tempSkillCount = battleParameterParty.Skills.Count;
            for (int i = 0; i < tempMageMagic.LongLength; i++)
            {
                tempMageMagic[i] = battleParameterParty.MageMagic[i];
                tempPriestMagic[i] = battleParameterParty.PriestMagic[i];
                tempHeroMagic[i] = battleParameterParty.HeroMagic[i];
            }
            RPGSceneManager.BattleManager.Party[party].LevelUpStatusUpdate(tempLevel + 1);
            lvText.text = "Lv" + tempLevel.ToString() + "　→　Lv" + (tempLevel + 1).ToString();
            hpBeforeText.text = tempHp.ToString();
            for (int i = 0; i < paramBeforeText.Length; i++)
            {
                if (tempParam.Length >= i - 1)
                {
                    paramBeforeText[i].text = tempParam[i].ToString();
                }
            }

            hpAfterText.text = "→　" + battleParameterParty.MaxHP.ToString();
            for (int i = 0; i < paramAfterText.Length; i++)
            {
                if (battleParameterParty.ParameterListHosei.Length >= i - 1)
                {
                    // A parameter that did not change gets no after text.
                    if (battleParameterParty.ParameterListHosei[i] == tempParam[i]) { paramAfterText[i].text = ""; }
                    else
                    {
                        paramAfterText[i].text = "→　" + battleParameterParty.ParameterListHosei[i].ToString();
                    }
                }
            }

            newSkillText.text = "";
            if (tempSkillCount < battleParameterParty.Skills.Count)
            {
                newSkill.SetActive(true);
                newSkillText.text += Localize.Get("BATTLE_SYSTEM_MESSAGE24", Local.OTHER) + "\r\n";
                newSkillText.text += Localize.Get("KAKKO1_S", Local.OTHER) + battleParameterParty.Skills[battleParameterParty.Skills.Count - 1].SkillName + Localize.Get("KAKKO1_E", Local.OTHER) + "\r\n\r\n";
            }
            for (int i = 0; i < RPGSceneManager.MagicManager.MageMagic.LongLength; i++)
            {
                // A spell counts as new when its flag went from false before the step to true
                // after it.
                if (tempMageMagic[i] == false && battleParameterParty.MageMagic[i] == true)
                {
                    newSkill.SetActive(true);
                    newSkillText.text += Localize.Get("BATTLE_SYSTEM_MESSAGE25", Local.OTHER).Replace("{magic}", RPGSceneManager.MagicManager.MageMagic[i].Name) + "\r\n";
                }
            }
            for (int i = 0; i < RPGSceneManager.MagicManager.PriestMagic.LongLength; i++)
            {
                if (tempPriestMagic[i] == false && battleParameterParty.PriestMagic[i] == true)
                {
                    newSkill.SetActive(true);
                    newSkillText.text += Localize.Get("BATTLE_SYSTEM_MESSAGE25", Local.OTHER).Replace("{magic}", RPGSceneManager.MagicManager.PriestMagic[i].Name) + "\r\n";
                }
            }
            for (int i = 0; i < RPGSceneManager.MagicManager.HeroMagic.LongLength; i++)
            {
                if (tempHeroMagic[i] == false && battleParameterParty.HeroMagic[i] == true)
                {
                    newSkill.SetActive(true);
                    newSkillText.text += Localize.Get("BATTLE_SYSTEM_MESSAGE25", Local.OTHER).Replace("{magic}", RPGSceneManager.MagicManager.HeroMagic[i].Name) + "\r\n";
                }
            }

            // After a short pause, the loop polls each frame for Decide or Cancel. It then waits a
            // further 0.25 s, scaled by BattleSpeed, before the next level or member.
            yield return new WaitForSeconds(0.5f / RPGSceneManager.BattleSystem.BattleSpeed);
            while (true)
            {
                if (PlayerInputManager.DecideTriggered || PlayerInputManager.CancelTriggered)
                {
                    yield return new WaitForSeconds(0.25f / RPGSceneManager.BattleSystem.BattleSpeed);
                    break;
                }
                yield return null;
            }
            tempLevel++;
        } while (tempLevel != battleParameterParty.Level);

    }


    void Update()
    {

    }
}
