/*
 * Builds a 20 by 20 grid of selectable cells and, in warp mode, turns the chosen cell into a map
 * position number for DungeonMap.
 */
using Soldato;
using UnityEngine;
using UnityEngine.Events;

public class DungeonMapMenu:Menu
{
    public bool IsWarp;
    public int PosNum;
    [SerializeField]
    private MenuItem menuItem;
    [SerializeField]
    private UnityEvent menuEvent;
    private DungeonMap DungeonMap => RPGSceneManager.DungeonMap;
    public void ChooseTile()
    {
        if (!IsWarp)
        {
            return;
        }

        // Items run row by row from the top, so index 0 is (0,19) with PosNum 380, and index 380
        // is (0,0) with PosNum 0.
        var pos = new Vector3Int(CurrentMenuObj.Index % 20, 19 - CurrentMenuObj.Index / 20, 0);
        PosNum = pos.x + pos.y * 20;

        var massData = DungeonMap.Map.GetMassData(pos);
        // A cell is accepted only if it is mapped, movable or holds a character, and is not a
        // door; any other cell resets PosNum to -1.
        if (DungeonMap.IsMapped[PosNum])
        {
            if (massData.isMovable || massData.character!=null)
            {
                if (!massData.isDoor)
                {
                    Close();
                    return;
                }
            }
        }
        PosNum = -1;
        AudioManager.PlayCancelSE();
    }

    protected override void Awake()
    {
        for (int i = 0; i < 20 * 20; i++)
        {
            MenuItem inst = Instantiate(menuItem, FirstMenuRoot.transform);
            inst.transform.localPosition = new Vector3(i % 20 * 0.5f, -i / 20 * 0.5f, 0);
            inst.Callbacks = menuEvent;
        }
        base.Awake();
    }

    public void MenuUpdate()
    {
        // Assigning Index its own value runs the setter again, so the cell details follow a floor
        // change.
        FirstMenuRoot.Index = FirstMenuRoot.Index;
    }


}
