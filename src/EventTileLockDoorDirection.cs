/*
 * Implements a door that opens only from openDirection. Both inspecting and touching run the same
 * test: if the player faces openDirection, a message and the door sound play, the break is
 * recorded and BreakTile runs; otherwise a locked message appears. The spriteRenderers list
 * mirrors the main SpriteRenderer's sprite. The sprite is copied at Init and again after it is
 * cleared in BreakTile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileLockDoorDirection : MapEventTile
{
    /// <summary> 開ける向きを指定 </summary>
    [SerializeField] private Vector3Int openDirection;

    [SerializeField] private List<SpriteRenderer> spriteRenderers;

    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override void Init(RPGSceneManager manager, Map map)
    {
        // The sprite is copied to the mirrors before base.Init runs.
        SpriteUpdate();
        base.Init(manager, map);
    }

    public override void BreakTile()
    {
        // Clearing the sprite first means SpriteUpdate blanks every mirror as well.
        SpriteRenderer.sprite = null;
        SpriteUpdate();
        base.BreakTile();
    }

    private void SpriteUpdate()
    {
        for (int i = 0; i < spriteRenderers.Count; ++i)
        {
            spriteRenderers[i].sprite = SpriteRenderer.sprite;
        }
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        // The test uses the player's facing, so standing at the tile from the wrong side gives the
        // locked message.
        if (player.PlayerDirection == openDirection)
        {
            string str = Localize.Get("ENENT_MESSAGE03", Local.OTHER).Replace("{name}", RPGSceneManager.TopCharacterName);
            yield return RPGSceneManager.MessageWindow.ShowMessage(str);
            RPGSceneManager.MapManager.PlayDoorSE();
            // 子供のタイルを削除
            RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
            BreakTile();
            yield return null;
        }
        else
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE04", Local.OTHER));
        }
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield break;
    }

    //-----------------------------------------------------------------------

    public override bool IsTouchEvent(Vector3Int dir)
    {
        // Returns true for every direction, so any bump into the door triggers TouchTile.
        return true;
    }

    public override IEnumerator TouchTile(Player player, Vector3Int dir)
    {
        if (player.PlayerDirection == openDirection)
        {
            string str = Localize.Get("ENENT_MESSAGE03", Local.OTHER).Replace("{name}", RPGSceneManager.TopCharacterName);
            yield return RPGSceneManager.MessageWindow.ShowMessage(str);
            RPGSceneManager.MapManager.PlayDoorSE();
            // 子供のタイルを削除
            RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
            BreakTile();
            yield return null;
        }
        else
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE04", Local.OTHER));
        }
    }
}
