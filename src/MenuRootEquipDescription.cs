/*
 * Fills an equipment description panel from one Item. It shows a resistance box listing breath and
 * spell damage cuts, and one label per class. Each label is white when that class can equip the
 * item and grey otherwise. Label i stands for ClassJob value i, so classText and ClassParameters
 * must follow the enum order.
 */
using UnityEngine;
using TMPro;

public class MenuRootEquipDescription : MenuRoot
{

    [SerializeField]
    private InitParameterManager initParameterManager;

    [SerializeField]
    private TextMeshProUGUI[] classText;

    [SerializeField]
    private GameObject taiseiObj;

    [SerializeField]
    private TextMeshProUGUI taiseiText;

    public void UpdateText(Item equip, BattleManager battleManager)
    {
        // The box shows only when at least one cut applies, and the text is cleared first because
        // both lines are appended.
        taiseiObj.SetActive(equip.IsCutBreathDamage || equip.IsCutMagicDamage);
        taiseiText.text = "";
        if (equip.IsCutBreathDamage)
        {
            // A line break follows the breath line, so a spell line goes beneath it.
            taiseiText.text += Localize.Get("MAINMENU_ITEM_EQUIP_BREATHDAMEGE", Local.OTHER) + "\r\n";//ブレス
        }
        if (equip.IsCutMagicDamage)
        {
            taiseiText.text += Localize.Get("MAINMENU_ITEM_EQUIP_SPELLDAMEGE", Local.OTHER);//スペル
        }

        for (int i = 0; i < classText.Length; i++)
        {
            if (equip.EquipClass.Contains((ClassJob)i))
            {
                classText[i].color = Color.white;
            }
            else
            {
                classText[i].color = new Color(0.4588235f, 0.4588235f, 0.4588235f);
            }

            //ゲスト未加入で装備できるかのチェック
            bool isDisplay = false;
            // Classes from けんせい on are named only if a party member or playable character
            // has that class. Otherwise the label shows "？？？".
            if (i >= (int)ClassJob.けんせい)
            {
                // Null party slots are skipped, and the first match ends the search.
                for (int j=0;j< battleManager.Party.Length;j++)
                {
                    if (battleManager.Party[j] != null)
                    {
                        if ((int)battleManager.Party[j].BattleParameter.ClassJob == i)
                        {
                            isDisplay = true;
                            break;
                        }
                    }
                }
                for (int j = 0; j < battleManager.PlayableChara.Count; j++)
                {
                    // Once a class is found, this check ends the loop on the next pass, so the
                    // playable list is not searched further.
                    if (isDisplay)
                    {
                        break;
                    }
                    if (battleManager.PlayableChara[j]!=null)
                    {
                        if ((int)battleManager.PlayableChara[j].BattleParameter.ClassJob == i)
                        {
                            isDisplay = true;
                            continue;
                        }
                    }
                }
            }
            else
            {
                isDisplay = true;
            }
            if (isDisplay)
            {
                classText[i].text = initParameterManager.ClassParameters[i].ClassJobName;
            }
            else
            {
                classText[i].text = "？？？";
            }
        }
    }
}
