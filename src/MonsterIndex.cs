/*
 * Tracks the monster index. EnemyList is the full roster, EnemyIndexLookList holds the monsters
 * seen, and EnemyIndexList holds those inspected with a skill. RegisterIndex matches an enemy by
 * name against the roster, adds that roster entry to the lists, and sets an achievement when a
 * list reaches the roster's size.
 */
using Steamworks;
using System.Collections.Generic;
using UnityEngine;

public class MonsterIndex : MonoBehaviour
{
    public List<Enemy> EnemyList = new List<Enemy>();
    public List<Enemy> EnemyIndexList = new List<Enemy>();
    public List<Enemy> EnemyIndexLookList = new List<Enemy>();

    public void RegisterIndex(Enemy enemy, bool isUseInspectSkill = false)
    {
        Enemy index = null;
        bool isGet = false;
        for (int a = 0; a < EnemyList.Count; a++)
        {
            // Matching is by Name only, and the roster entry is what gets stored, so separate
            // instances of one monster count once.
            if (EnemyList[a].Name == enemy.Name)
            {
                index = EnemyList[a];
                isGet = true;
                break;
            }
        }

        // Enemies that aren't in the roster are ignored.
        if (!isGet)
        {
            return;
        }

        if (isUseInspectSkill && !EnemyIndexList.Contains(index))
        {
            EnemyIndexList.Add(index);
            // Fires when the count reaches the roster size, for example the 20th of 20; the
            // Contains check keeps repeats from adding to the count.
            if (EnemyIndexList.Count == EnemyList.Count)
            {
                AchievementManager.SetAchievement("ACHIEVEMENT_15");
            }
        }

        if (!EnemyIndexLookList.Contains(index))
        {
            EnemyIndexLookList.Add(index);
            if (EnemyIndexLookList.Count == EnemyList.Count)
            {
                AchievementManager.SetAchievement("ACHIEVEMENT_14");
            }
        }
    }

    public void RegisterIndexEncounter(EncounterEnemies encounterEnemies)
    {
        for(int a = 0; a < encounterEnemies.Enemies.Count; a++)
        {
            if(encounterEnemies.Enemies[a] != null)
            {
                // Encounters only mark monsters as seen, not inspected.
                RegisterIndex(encounterEnemies.Enemies[a]);
            }
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
