/*
 * Handles the cursor on the map's cell grid, showing the cursor's coordinates and, outside warp
 * mode, a description of the cell under it.
 */
using Soldato;
using TMPro;
using UnityEngine;

public class MapMenuRoot : MenuRoot
{
    [SerializeField] private TextMeshProUGUI posText;
    DungeonMap DungeonMap => RPGSceneManager.DungeonMap;
    private DungeonMapMenu DungeonMapMenu => (DungeonMapMenu)MenuParent;
    private Vector3Int Pos => new Vector3Int(_index % 20, 19 - _index / 20, 0);
    private int PosNum => _index % 20 + (19 - _index / 20) * 20;
    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        // Index 380 is the bottom-left cell, position (0,0).
        Index = 380;
    }


    protected override void IndexSetting()
    {
        base.IndexSetting();
        UpdatePosText();
        // In warp mode the warp instruction set by OpenMap stays in place.
        if (DungeonMapMenu.IsWarp)
        {
            return;
        }

        // Descriptions follow this priority: unmapped cell, revealed trap, event tile, door, then
        // empty. A trap that is not yet revealed falls through to the event or door text.
        if (!DungeonMap.IsMapped[PosNum])
        {
            DungeonMap.Description = Localize.Get("MAP_EVENT_DESC15", Local.OTHER);
        }
        else
        {
            Map.Mass massData = DungeonMap.Map.GetMassData(Pos);
            if (massData.trap != null && DungeonMap.IsOpenTrap[PosNum]) 
            {
                DungeonMap.Description = massData.trap.Description;
            }
            else if (massData.mapEventTile != null)
            {
                DungeonMap.Description = massData.mapEventTile.Description;
            }
            else if (massData.isDoor)
            {
                DungeonMap.Description = Localize.Get("MAP_EVENT_DESC09", Local.OTHER);
            }
            else
            {
                DungeonMap.Description = "";
            }
        }


    }

    private void UpdatePosText()
    {
        posText.text = Localize.Get("MAP_SYSTEM_MESSAGE5", Local.OTHER) + ": " + Pos.y.ToString() + "\r\n";
        posText.text += Localize.Get("MAP_SYSTEM_MESSAGE6", Local.OTHER) + ": " + Pos.x.ToString();
    }

    /// <summary>
    /// The look button closes the menu the same way cancel does.
    /// </summary>
    public override void InputLook()
    {
        base.InputCancel();
    }
}
