/*
 * Fills a character panel's text fields from a BattlePlayer, or hides the panel when given null.
 * Name stacks the name over localized race and class labels, RaceClass lists the matching values,
 * and Status shows level, condition, HP and six MP pairs.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CharacterMenu : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI Name;
	[SerializeField] private TextMeshProUGUI RaceClass;
	[SerializeField] private TextMeshProUGUI Status;
	[SerializeField] private TextMeshProUGUI StatusCaption;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	// キャラクターデータ反映
	public void UpdateText(BattlePlayer party)
	{
		// A null party hides the panel, yet the caption below is still rewritten.
		if (party == null)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);

			// 名前
			Name.text = party.charaName + "\r\n" + Localize.Get("RACE_KEY", Local.OTHER) +
				  "\r\n" + Localize.Get("CLASS_KEY", Local.OTHER);
			// 種族・クラス
			RaceClass.text = "：" + party.BattleParameter.RaceParameter.RaceName + "\n";
			RaceClass.text += "：" + party.BattleParameter.ClassParameter.ClassJobName;
			// Clearing first matters because every later line appends with +=.
			Status.text = null;
			Status.text += party.BattleParameter.Level;


			// The condition value plus "_KEY" forms the localization key.
			Status.text += "<indent=20>" + Localize.Get("CONDITION", Local.OTHER) + "：" +
								 Localize.Get(party.BattleParameter.Condition + "_KEY", Local.OTHER) + "</indent>\r\n";
			Status.text += party.BattleParameter.HP + " / "
							   + party.BattleParameter.MaxHP + "\n";

			// MP and MaxMPHosei must each hold at least six entries, or indexing throws.
			for (int i = 0; i < 6; i++)
			{
				Status.text += party.BattleParameter.MP[i] + "/" +
						   party.BattleParameter.MaxMPHosei[i] + "  ";
			}
		}
		// キャプション
		StatusCaption.text = Localize.Get("LV_FULL_KEY", Local.OTHER) + "\r\n"
							 + Localize.Get("HP_FULL_KEY", Local.OTHER) + "\r\n" + Localize.Get("MP_FULL_KEY", Local.OTHER);
	}
}
