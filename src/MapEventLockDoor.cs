/*
 * Models a locked door that opens through one of three routes: a living party member with the
 * open-door skill, spending a key item after a yes answer, or any magic routed to it. Each route
 * plays the door sound, sets IsBrokenEventMass at PosNum, then calls BreakTile. BreakTile blanks
 * the sprites and destroys the object, and the set flag makes the manager break it again on the
 * next map load. Walking into the door triggers the skill route automatically when a member
 * qualifies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MapEventLockDoor : MapEventTile
{
    [SerializeField] private Item keyItem;
    /// <summary>
    /// These are extra renderers that mirror the main SpriteRenderer's sprite.
    /// </summary>
    [SerializeField] private List<SpriteRenderer> spriteRenderers;

    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override void Init(RPGSceneManager manager, Map map)
    {
        // This copies the main sprite to the extra renderers before the base stores the scene
        // manager.
        SpriteUpdate();
        base.Init(manager, map);
    }

    public override void BreakTile()
    {
        // The sprite is cleared and mirrored before base.BreakTile destroys the object, so the
        // extra renderers are also emptied.
        SpriteRenderer.sprite = null;
        SpriteUpdate();
        base.BreakTile();
    }

    private void SpriteUpdate()
    {
        for (int i = 0; i < spriteRenderers.Count; i++)
        {
            spriteRenderers[i].sprite = SpriteRenderer.sprite;
        }
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        // The skill route takes priority. The key is asked about only if no living member can open
        // doors, and the door text is shown only when neither applies.
        if(UnlockSkillPlayer != null)
        {
            yield return UseUnlockSkill(UnlockSkillPlayer); 
        }
        else if (RPGSceneManager.BattleManager.Items.Contains(keyItem))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessageYesNo(Localize.Get("ENENT_MESSAGE67", Local.OTHER).Replace("{item}", keyItem.NameItem), null, true);
            // On a "no" answer nothing changes and the key is kept.
            if (RPGSceneManager.MessageWindow.IsYes)
            {
                RPGSceneManager.BattleManager.Items.Remove(keyItem);
                RPGSceneManager.MapManager.PlayDoorSE();
                RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
                BreakTile();
                yield return null;
            }
        }
        else
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Message, null, true, false);
        }
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        // Any magic passed in opens the door. No check of the magic is made here.
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE68", Local.OTHER), null, true, false);
        RPGSceneManager.MapManager.PlayDoorSE();
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
        BreakTile();
        yield return null;
    }

    /// <summary>
    /// This returns the first party member, in party order, that is non-null, alive and allowed by
    /// SkillManager to open doors, or null if none qualifies.
    /// </summary>
    private BattlePlayer UnlockSkillPlayer
    {
        get
        {
            BattlePlayer battlePlayer = null;
            foreach (BattlePlayer player in RPGSceneManager.BattleManager.Party)
            {
                if (player == null) { continue; }
                if (player.BattleParameter.Dead) { continue; }
                if(RPGSceneManager.SkillManager.IsEnableOpenDoor(player.BattleParameter))
                {
                    battlePlayer = player;
                    break;
                }
            }
            return battlePlayer;
        }
    }

    public override bool IsTouchEvent(Vector3Int dir)
    {
        // The direction is ignored, and touching triggers only when some member can open doors.
        return UnlockSkillPlayer != null;
    }

    public override IEnumerator TouchTile(Player player, Vector3Int dir)
    {
        yield return UseUnlockSkill(UnlockSkillPlayer);
    }

    private IEnumerator UseUnlockSkill(BattlePlayer battlePlayer)
    {
        // With no qualifying member the coroutine ends without opening the door.
        if(battlePlayer == null) { yield break; }
        string message = Localize.Get("ENENT_MESSAGE66", Local.OTHER).Replace("{name}", battlePlayer.charaName);
        yield return RPGSceneManager.MessageWindow.ShowMessage(message, null, true, false);
        RPGSceneManager.MapManager.PlayDoorSE();
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
        BreakTile();
        yield return null;
    }
}
