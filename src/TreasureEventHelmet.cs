/*
 * Runs after its treasure is taken: it sets the brave helmet event flag and grants an achievement.
 */
using UnityEngine;

public class TreasureEventHelmet : TreasureEvent
{
    public override void EventOn(RPGSceneManager manager)
    {
        manager.EventFlag.HasBraveHelmet = true;

        AchievementManager.SetAchievement("ACHIEVEMENT_11");
    }
}
