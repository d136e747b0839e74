/*
 * Lets a SpecialCommand be cast as a spell in battle. Its BattleAction runs with IsNotCommand set
 * to true, and the flag is set back to false once that action finishes. Nothing happens in the
 * field.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Magic/SpecialCommand")]
public class MagicSpecialCommand : Magic
{
    [SerializeField]
    private SpecialCommand specialCommand;

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        specialCommand.IsNotCommand = true;
        yield return specialCommand.BattleAction(RPGSceneManager, party, target);
        specialCommand.IsNotCommand = false;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
