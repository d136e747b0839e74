/*
 * Builds a randomized encounter from group templates. Clone rolls an enemy count for each group,
 * clones that group's enemy once per slot and pairs each clone with a spot taken from the group.
 * The two read-only properties report the highest template level and luck across the groups.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EncounterEnemy")]
public class EncounterEnemies : ScriptableObject
{
    public List<Enemy> Enemies;

    public List<Vector3> EnemiesPosition;

    public List<EnemyGroup> EnemyGroups;

    public EncounterEnemies Clone()
    {
        var clone = CreateInstance<EncounterEnemies>();
        clone.Enemies = new List<Enemy>();
        // The new asset shares this same group list object rather than a copy.
        clone.EnemyGroups = EnemyGroups;
        clone.EnemiesPosition = new List<Vector3>();
        for (int i = 0; i < EnemyGroups.Count; i++)
        {
            // The integer overload of Random.Range excludes its upper bound, so the +1 makes
            // MaxNum reachable: MinNum 1 and MaxNum 3 yield 1, 2 or 3.
            int randomNum = Random.Range(EnemyGroups[i].MinNum, EnemyGroups[i].MaxNum + 1);
            // Counting from 1 matches the one-based slot numbers that EnemyPos expects.
            for (int j = 1; j <= randomNum; j++)
            {
                var enemy = EnemyGroups[i].Enemy.Clone();
                if (EnemyGroups[i].IsDummy) enemy.Data.HP = 0;
                clone.Enemies.Add(enemy);
                clone.EnemiesPosition.Add(EnemyGroups[i].EnemyPos(j, randomNum));
            }
        }
        return clone;
    }

    public int LevelEnemies
    {
        get
        {
            int level = 0;
            for (int i = 0; i < EnemyGroups.Count; i++)
            {
                if (level < EnemyGroups[i].Enemy.Data.Level) level = EnemyGroups[i].Enemy.Data.Level;
            }
            return level;
        }
    }
    public int LucEnemies
    {
        get
        {
            int val = 0;
            for (int i = 0; i < EnemyGroups.Count; i++)
            {
                if (val < EnemyGroups[i].Enemy.Data.LUC) val = EnemyGroups[i].Enemy.Data.LUC;
            }
            return val;
        }
    }

}
