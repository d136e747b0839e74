using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved state of the dungeon. The lists hold one bool[400] per floor (index floor - 1), and each
/// array is indexed by cell as x + y * 20. PosNPC holds the NPC positions of the floor the party
/// was on, with z the NPC's number on that floor.
/// </summary>
public class MapSaveData : MonoBehaviour
{
    /// <summary> マッピング済みのマス </summary>
    public List<bool[]> IsMapped = new List<bool[]>();
    /// <summary> 壊した（使用済みの）イベントマス </summary>
    public List<bool[]> IsBrokenEventMass = new List<bool[]>();
    /// <summary> 発見済みの罠 </summary>
    public List<bool[]> IsOpenTrap = new List<bool[]>();
    /// <summary> 今いる階の罠が全部見えているか </summary>
    public bool IsVisibleTrap;
    /// <summary> 到達した一番上の階 </summary>
    public int FloorMax;
    /// <summary> NPCの位置 </summary>
    public List<Vector3Int> PosNPC = new List<Vector3Int>();
}
