using UnityEngine;

/// <summary>
/// 2F's monsters: its random encounters (slimes and chimeras), and the boss who stands at (1,3),
/// says his line when spoken to (decide while facing him), then fights to his own music.
/// </summary>
public static partial class Dungeon
{
    public static readonly Vector3Int BossPos = new Vector3Int(1, 3, 0);

    static void Monsters(Map floor)
    {
        Ui.Set(floor, "encounters", Data.MonsterEncounters);
        var boss = Npc<Boss>("Boss", floor, BossPos, "BOSS_MESSAGE1");
        Ui.Fields(boss, "encounter", Data.BossEncounter, "intro", new AudioClip("BOSS_INTRO", 1f), "loop", new AudioClip("BOSS_LOOP", 60f));
    }
}
