/*
 * Is the abstract base for map event tiles. Every subclass supplies step, inspect, command and
 * magic coroutines, and may override passability, description, map icons, touch handling and
 * BreakTile. MapEventTileManager calls Init on each tile to give it the scene manager and map, and
 * then indexes it by PosNum. PosNum is a row-major index into a 20-wide grid derived from the
 * transform position, and it is also the index subclasses use into MapManager.IsBrokenEventMass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
public abstract class MapEventTile : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager;
    public Map Map;
    [SerializeField] protected TileBase miniMapTile;
    [SerializeField] protected TileBase largeMapTile;
    [SerializeField] protected bool isMovable;
    [TextArea(6, 8)]
    [SerializeField] protected string description;
    /// <summary>
    /// These lists say which special commands and which magics this tile accepts, checked by
    /// IsEnableUseCommand and IsEnableUseMagic.
    /// </summary>
    [SerializeField] private List<SpecialCommand> enableCommands = new List<SpecialCommand>();
    [SerializeField] private List<Magic> enableMagics = new List<Magic>();
    /// <summary>
    /// This is a serialized flag exposed through IsMappingInRoom.
    /// </summary>
    [SerializeField] private bool isMappingInRoom;

    public abstract IEnumerator OnTile(Player player = null);

    public abstract IEnumerator InspectTile(Player player = null);

    protected SpriteRenderer spriteRenderer;
    protected SpriteRenderer SpriteRenderer
    {
        get
        {
            // The renderer is fetched on first use and cached, so subclasses can touch it from
            // Init without an Awake step.
            if(spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
            return spriteRenderer;
        }
    }

    [TextArea(6, 8)]
    [SerializeField] protected string message;

    /// <summary>
    /// Each coordinate is truncated to an int, and any negative coordinate becomes -1. For example,
    /// (3.7, 2.2) becomes (3, 2, 0).
    /// </summary>
    public Vector3Int Pos
    {
        get 
        {
            int x;
            if (transform.position.x < 0)
            {
                x = -1;
            }
            else
            {
                x = (int)transform.position.x;
            }
            int y;

            if (transform.position.y < 0)
            {
                y = -1;
            }
            else
            {
                y = (int)transform.position.y;
            }
            return new Vector3Int(x, y, 0);
        }
    }

    public int PosNum
    {
        get
        {
            // The index is row-major with 20 columns, so (3, 2) gives 3 + 2 * 20 = 43.
            return Pos.x + (Pos.y * 20);
        }
    }

    public virtual TileBase MiniMapTile
    {
        get
        {
            return miniMapTile;
        }
    }

    public virtual TileBase LargeMapTile
    {
        get
        {
            return largeMapTile;
        }
    }

    public virtual bool IsMovable
    {
        get
        {
            return isMovable;
        }
    }

    public virtual string Description
    {
        get
        {
            return Localize.Get(description, Local.OTHER);
        }
    }
    
    public string Message
    {
        get
        {
            return message;
        }
    }

    public abstract IEnumerator UseCommandTile(SpecialCommand command, Player player = null);
    
    public abstract IEnumerator UseMagicTile(Magic magic, Player player = null);

    public bool IsMappingInRoom
    {
        get
        {
            return isMappingInRoom;
        }
    }

    /// <summary>
    /// This must run before any handler, since the subclasses reach all managers through
    /// RPGSceneManager.
    /// </summary>
    public virtual void Init(RPGSceneManager manager, Map map)
    {
        RPGSceneManager = manager;
        Map = map;
    }

    /// <summary>
    /// By default a broken tile is removed from the scene. Subclasses override this to show a
    /// broken or open state instead.
    /// </summary>
    public virtual void BreakTile()
    {
        Destroy(gameObject);
    }

    public bool IsEnableUseCommand(SpecialCommand command)
    {
        return enableCommands.Contains(command);
    }
    
    public bool IsEnableUseMagic(Magic magic)
    {
        return enableMagics.Contains(magic);
    }

    /// <summary>
    /// By default nothing happens when the player walks into the tile.
    /// </summary>
    public virtual bool IsTouchEvent(Vector3Int dir)
    {
        return false;
    }
    public virtual IEnumerator TouchTile(Player player, Vector3Int dir)
    {
        yield return null;
    }
}
