/*
 * Models a pole tile that blocks movement until it is cut and then acts as a stair, up or down
 * depending on isUp. All of its state is read from MapManager.IsBrokenEventMass at this tile's
 * PosNum, so passability, description and map icons change once that flag is set. A special
 * command sets that flag after a short cut effect. After that, stepping on the tile runs
 * MapManager's stair transition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Tilemaps;

public class EventTilePoleStair : MapEventTile
{
    [SerializeField] private bool isUp;
    private Sprite defaultSprite;
    [SerializeField] private Sprite brokenSprite;
    [SerializeField] private GameObject pillarCut;
    [SerializeField] private TileBase miniMapTileBreak;
    [SerializeField] private TileBase largeMapTileBreak;
    
    /// <summary>
    /// The tile is passable only once the pole is broken, so the stair can only be used after
    /// cutting.
    /// </summary>
    public override bool IsMovable
    {
        get
        {
            return RPGSceneManager.MapManager.IsBrokenEventMass[PosNum];
        }
    }

    public override string Description
    {
        get
        {
            // There are three texts: an up or down stair text once the pole is broken, otherwise
            // the serialized description key.
            if (RPGSceneManager.MapManager.IsBrokenEventMass[PosNum])
            {
                if (isUp)
                {
                    return Localize.Get("MAP_EVENT_DESC03", Local.OTHER);                    
                }
                else
                {
                    return Localize.Get("MAP_EVENT_DESC02", Local.OTHER);
                }
            }
            return Localize.Get(description, Local.OTHER);
        }
    }

    public override TileBase MiniMapTile
    {
        get
        {
            if(RPGSceneManager.MapManager.IsBrokenEventMass[PosNum])
            {
                return miniMapTileBreak;
            }
            return miniMapTile;
        }
    }

    public override TileBase LargeMapTile
    {
        get
        {
            if (RPGSceneManager.MapManager.IsBrokenEventMass[PosNum])
            {
                return largeMapTileBreak;
            }
            return largeMapTile;
        }
    }

    /// <summary>
    /// This replaces the base behaviour that destroys the object, so a broken pole stays on the map
    /// with its broken sprite, including when the manager re-breaks it on map load.
    /// </summary>
    public override void BreakTile()
    {
        SpriteRenderer.sprite = brokenSprite;
    }

    public override IEnumerator OnTile(Player player = null)
    {
        // The player animation is stopped before the floor change starts.
        RPGSceneManager.Player.StopAnimation();
        
        if (isUp)
        {
            yield return RPGSceneManager.MapManager.UpStair();
        }
        else
        {
            yield return RPGSceneManager.MapManager.DownStair();
        }
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        // Once the pole is broken, repeating the command does nothing, so the effect and
        // achievement are not replayed.
        if(RPGSceneManager.MapManager.IsBrokenEventMass[PosNum])
        {
            yield break;
        }

        SpriteRenderer.sprite = brokenSprite;
        // The cut effect is parented to this tile, so it moves and is destroyed with it.
        Instantiate(pillarCut, transform);
        yield return new WaitForSeconds(1.5f);
        // The flag is set only after the 1.5 second effect; that is when the tile becomes
        // walkable.
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;

        AchievementManager.SetAchievement("ACHIEVEMENT_22");

        BreakTile();
        yield return null;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
