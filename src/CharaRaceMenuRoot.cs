/*
 * Race step of character creation. Each cursor move previews the highlighted race with the last
 * class image, which the class menu also uses for locked classes. It pushes that race's initial
 * parameters to CharaMakeParam and writes the race description and race command text.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class CharaRaceMenuRoot : MenuRoot
{
    [SerializeField]
    CharaMake CharaMake;
    [SerializeField]
    CharaMakeParam CharaMakeParam;
    protected override void IndexSetting()
    {
        base.IndexSetting();
        // The cursor index is the race number directly, with no +1 offset as in the class menu.
        int RaceNumber = _index;
        int ClassNumber = RPGSceneManager.PlayerImageManager.RaceImage[0].classImage.Length - 1;
        RPGSceneManager.CharaMake.BattlePlayerImage.SetImages(RPGSceneManager.PlayerImageManager.RaceImage[RaceNumber].classImage[ClassNumber]);
        // The initial points are read through CharaMake's InitParameterManager, while the texts
        // below read RPGSceneManager.InitParameterManager, both indexed by the same row.
        CharaMakeParam.UpdatePoint(RPGSceneManager.CharaMake.InitParameterManager.RaceParameters[Index].InitialParameter.Data);

        description.text = RPGSceneManager.InitParameterManager.RaceParameters[Index].Description;
        SpecialCommand specialCommand = RPGSceneManager.InitParameterManager.RaceParameters[Index].RaceCommand;
        // Builds a heading line with the command name between the two localized brackets, then
        // indented battle and field lines. The indent tags align the descriptions at 68.
        skill.text = Localize.Get("KEY_SKILL", Local.OTHER) + " " + Localize.Get("KAKKO1_S", Local.OTHER) +
                    specialCommand.CommandName + Localize.Get("KAKKO1_E", Local.OTHER) + "\r\n";
        skill.text = skill.text + "<indent=5>" + Localize.Get("IN_BATTLE", Local.OTHER) + "<indent=68>" + specialCommand.DescriptionBattle + "</indent>\r\n";
        skill.text = skill.text + "<indent=5>" + Localize.Get("IN_FIELD", Local.OTHER) + "<indent=68>" + specialCommand.DescriptionField + "</indent>\r\n";
    }
    [SerializeField]
    TextMeshProUGUI description;
    [SerializeField]
    TextMeshProUGUI skill;
}
