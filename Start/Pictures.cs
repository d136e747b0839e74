using UnityEngine;
using UnityEngine.UI;

/// <summary>The pictures (missing art) of the town, its facilities and the main menu: opaque, as large as the screen, over the dungeon's view.</summary>
public static partial class Scenes
{
    /// <summary>The game's screen, its smallest window.</summary>
    public static readonly Vector2 ScreenSize = new Vector2(480, 270);

    static GameObject Picture(GameObject go)
    {
        go.AddComponent<Image>().rectTransform.sizeDelta = ScreenSize;
        return go;
    }
}
