using System.Collections;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Base of the trap assets. A trap is found by its TileBase on the floor's hidden trap-flag
/// Tilemap (TrapTile.trapFlagTile); OnTile runs its effect when the player steps on it.
/// </summary>
public abstract class Trap : ScriptableObject
{
    /// <summary> 罠の名前（ローカライズキー） </summary>
    [SerializeField] private string trapName = "";
    /// <summary> 罠フラグのタイル </summary>
    [SerializeField] private TileBase tileBase;
    /// <summary> 最初から見えている罠 </summary>
    [SerializeField] private bool isOpen;
    /// <summary> マップ画面の説明（ローカライズキー） </summary>
    [TextArea(6, 8)]
    [SerializeField] private string description = "";

    public string TrapName
    {
        get
        {
            return Localize.Get(trapName, Local.OTHER);
        }
    }

    public TileBase TileBase
    {
        get
        {
            return tileBase;
        }
    }

    /// <summary>
    /// A trap flagged open is shown from the start and is not struck before stepping on it.
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }

    public string Description
    {
        get
        {
            return Localize.Get(description, Local.OTHER);
        }
    }

    public abstract IEnumerator OnTile(RPGSceneManager manager);
}
