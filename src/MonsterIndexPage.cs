/*
 * Fills one monster index page for an enemy: name, sprite, type, level, HP, EXP, a resistance
 * symbol for each magic type and condition, drops and money. SetText's flags decide how much is
 * revealed, from all question marks for an unseen monster down to partial data for one that was
 * only looked at. LookMonsterCo shows the page, slightly lowered, during battle until decide or
 * cancel is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MonsterIndexPage : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager = null;

    [SerializeField]
    TextMeshProUGUI monsterNameText = null;
    [SerializeField]
    TextMeshProUGUI statusText = null;
    [SerializeField]
    TextMeshProUGUI typeText = null;
    [SerializeField]
    TextMeshProUGUI weakPointText = null;
    [SerializeField]
    TextMeshProUGUI treasureText = null;
    [SerializeField]
    SpriteRenderer monsterSprite = null;
    [SerializeField]
    List<SpriteRenderer> treasureIcons = null;
    [SerializeField]
    TextMeshProUGUI descriptionEffect = null;

    [SerializeField]
    Sprite coinSprite = null;

    void Start()
    {
        gameObject.SetActive(false);
    }

    public IEnumerator LookMonsterCo(Enemy enemy)
    {
        SetText(enemy, true);
        transform.localPosition = new Vector3(0, -32f, 0);
        gameObject.SetActive(true);
        // Presses aren't checked during the first second, so the page stays up for at least that
        // long.
        yield return new WaitForSeconds(1f);
        while (PlayerInputManager.IsInputEnable && (!PlayerInputManager.DecideTriggered && !PlayerInputManager.CancelTriggered))
        {
            yield return null;
        }

        gameObject.SetActive(false);
        // Puts the page back at its resting position.
        transform.localPosition = Vector3.zero;
    }

    public void SetText(Enemy enemy, bool isInBattle = false, bool isOnlyLook = false, bool isNotLook = false, bool isInBattleTarget = false)
    {
        // Cleared first because the symbol legend is set only at the end of the filled-in path.
        descriptionEffect.text = "";
        if (isNotLook)
        {
            // 未データならクエスチョン表示
            monsterNameText.text = "？？？";
            monsterSprite.sprite = null;
            statusText.text = Localize.Get("ENEMY_TYPE", Local.OTHER) + ":<indent=40>？？？</indent>\r\n";
            statusText.text += "Ｌｖ:<indent=40>？？？</indent>\r\n";
            statusText.text += "ＨＰ:<indent=40>？？？</indent>\r\n";
            statusText.text += "ＥＸＰ:<indent=40>？？？</indent>\r\n";

            typeText.text = "";
            weakPointText.text = "";
            // MagicType index 0 is skipped here and in the filled-in table, so the rows line up in
            // both.
            for (int a = 0; a < System.Enum.GetValues(typeof(MagicType)).Length; a++)
            {
                if (a == 0)
                {
                    continue;
                }

                typeText.text += Localize.Get(((MagicType)a).ToString() + "_KEY", Local.OTHER) + "\r\n";
                weakPointText.text += ": ？" + "\r\n";
            }

            // ふつう and のろい rows are left out, the same as in the filled-in table.
            for (int a = 0; a < System.Enum.GetValues(typeof(Condition)).Length; a++)
            {
                switch (a) {
                    case (int)Condition.ふつう:
                        continue;
                    case (int)Condition.のろい:
                        continue;
                }
                
                typeText.text += Localize.Get(((Condition)a).ToString() + "_KEY", Local.OTHER) + "\r\n";
                weakPointText.text += ": ？" + "\r\n";
            }

            treasureText.text = "";
            for (int a = 0; a < treasureIcons.Count; a++)
            {
                treasureIcons[a].sprite = null;
            }

            return;
        }

        monsterNameText.text = enemy.Name;
        monsterSprite.sprite = enemy.Sprite;

        // isOnlyLook hides the type, HP, resistances and drops, but still shows the name, sprite,
        // level and EXP.
        if (isOnlyLook)
        {
            statusText.text = Localize.Get("ENEMY_TYPE", Local.OTHER) + ":<indent=40>？？？</indent>\r\n";
        }
        else
        {
            statusText.text = Localize.Get("ENEMY_TYPE", Local.OTHER) + ":<indent=40>" + Localize.Get(enemy.Data.EnemyType.ToString(), Local.OTHER) + "</indent>\r\n";
        }
        statusText.text += "Ｌｖ:<indent=40>" + StringWidthConverter.ConvertToFullWidth(enemy.Data.Level.ToString()) + "</indent>\r\n";
        statusText.text += "ＨＰ:<indent=40>";
        // Battle target shows ？？？／max, or only ？？？ when just looked at. Battle shows current／max,
        // such as ３５／５０, and elsewhere only the current HP is shown.
        if (isInBattleTarget)
        {
            if (isOnlyLook)
            {
                statusText.text += "？？？";
            }
            else
            {
                statusText.text += "？？？／" + StringWidthConverter.ConvertToFullWidth(enemy.Data.MaxHP.ToString());
            }
        }
        else if (isInBattle)
        {
            statusText.text += StringWidthConverter.ConvertToFullWidth(enemy.Data.HP.ToString()) + "／" + StringWidthConverter.ConvertToFullWidth(enemy.Data.MaxHP.ToString());
        }
        else
        {
            statusText.text += StringWidthConverter.ConvertToFullWidth(enemy.Data.HP.ToString());
        }
        statusText.text += "</indent>\r\n";
        statusText.text += "ＥＸＰ:<indent=40>" + StringWidthConverter.ConvertToFullWidth(enemy.GetExp.ToString());

        typeText.text = "";
        weakPointText.text = "";
        for (int a = 0; a < System.Enum.GetValues(typeof(MagicType)).Length; a++)
        {
            if (a == 0)
            {
                continue;
            }

            typeText.text += Localize.Get(((MagicType)a).ToString() + "_KEY", Local.OTHER) + "\r\n";
            weakPointText.text += ": ";

            // Symbol by multiplier: 0 gives ｘ, below 1 gives △, exactly 1 gives ○, above 1 gives
            // ◎. For example, 0.5 gives △ and 2 gives ◎.
            float resistance = enemy.Data.MagicResistance((MagicType)a);
            if (isOnlyLook)
            {
                weakPointText.text += "？";
            }
            else if (resistance == 0)
            {
                weakPointText.text += "ｘ";
            }
            else if (resistance < 1)
            {
                weakPointText.text += "△";
            }
            else if (resistance == 1)
            {
                weakPointText.text += "○";
            }
            else // resistance > 1
            {
                weakPointText.text += "◎";
            }

            weakPointText.text += "\r\n";
        }

        for (int a = 0; a < System.Enum.GetValues(typeof(Condition)).Length; a++)
        {
            switch (a)
            {
                case (int)Condition.ふつう:
                    continue;
                case (int)Condition.のろい:
                    continue;
            }

            typeText.text += Localize.Get(((Condition)a).ToString() + "_KEY", Local.OTHER) + "\r\n";
            weakPointText.text += ": ";

            // Conditions use the same symbol thresholds, applied to the condition resistance.
            float resistance = enemy.Data.ConditionResistance((Condition)a);
            if (isOnlyLook)
            {
                weakPointText.text += "？";
            }
            else if (resistance == 0)
            {
                weakPointText.text += "ｘ";
            }
            else if (resistance < 1)
            {
                weakPointText.text += "△";
            }
            else if (resistance == 1)
            {
                weakPointText.text += "○";
            }
            else // resistance > 1
            {
                weakPointText.text += "◎";
            }

            weakPointText.text += "\r\n";
        }


        if (isOnlyLook)
        {
            treasureText.text = "";
            for (int a = 0; a < treasureIcons.Count; a++)
            {
                treasureIcons[a].sprite = null;
            }
        }
        else
        {
            // Order is super rare, then rare, then regular drops; Contains keeps each item to a
            // single entry.
            List<Item> items = new List<Item>();
            if (enemy.DropItemSuperRare != null)
            {
                items.Add(enemy.DropItemSuperRare);
            }
            if (enemy.DropItemRare != null && !items.Contains(enemy.DropItemRare))
            {
                items.Add(enemy.DropItemRare);
            }
            for (int a = 0; a < enemy.DropItemList.Length; a++)
            {
                if (enemy.DropItemList[a] != null && !items.Contains(enemy.DropItemList[a]))
                {
                    items.Add(enemy.DropItemList[a]);
                }
            }

            treasureText.text = "";
            // Gives one icon and one name line to each item and blanks the remaining icons.
            for (int a = 0; a < treasureIcons.Count; a++)
            {
                if (a < items.Count)
                {
                    treasureIcons[a].sprite = items[a].Icon;
                    treasureText.text += items[a].NameItem + "\r\n";
                }
                else
                {
                    treasureIcons[a].sprite = null;
                }
            }

            // The coin goes in the slot right after the last item, and the money ends the text.
            // For example, 120 becomes full-width １２０Ｇ.
            treasureIcons[items.Count].sprite = coinSprite;
            treasureText.text += StringWidthConverter.ConvertToFullWidth(enemy.Money.ToString() + "G");
        }

        descriptionEffect.text = "○: " + Localize.Get("MONSTER_INDEX3", Local.OTHER) + ", ";
        descriptionEffect.text += "◎: " + Localize.Get("MONSTER_INDEX4", Local.OTHER) + "\r\n";
        descriptionEffect.text += "△: " + Localize.Get("MONSTER_INDEX5", Local.OTHER) + ", ";
        descriptionEffect.text += "ｘ: " + Localize.Get("MONSTER_INDEX6", Local.OTHER);
    }

    void Update()
    {
        
    }
}
