/*
 * Runs a guild visit as a coroutine, with the CharaMake dummy object shown only for its duration.
 * An opened guild goes straight to CharaMake. Otherwise, holding braveItem shows the brave menu,
 * then CharaMake, and then marks the guild open. Without that item, the closed menu is shown.
 * Every path ends with the change back to the town map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Guild : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager;

    [SerializeField] private GameObject CharaMakeDummy;
    public CharaMake CharaMake;

    [SerializeField] private Menu MenuIsNotOpen;

    [SerializeField] private Menu MenuBrave;
    [SerializeField] private Item braveItem;

    public IEnumerator OpenGuild()
    {
        this.CharaMakeDummy.SetActive(true);

        if (RPGSceneManager.EventFlag.IsOpenGuild)
        {
            //ギルドが開放済み
            yield return this.CharaMake.OpenMenuCo();
        }
        else
        {
            if (RPGSceneManager.BattleManager.Items.Contains(braveItem))
            {
                //勇者の書を持っているので勇気メニューの表示とともにギルドを開放
                yield return this.MenuBrave.OpenMenuCo();
                // Waits for the decide button to be released, so the press that closed the brave
                // menu does not also act in CharaMake.
                while (PlayerInputManager.DecideIsPressed)
                {
                    yield return null;
                }

                yield return this.CharaMake.OpenMenuCo();
                // The flag is set only after CharaMake closes.
                RPGSceneManager.EventFlag.IsOpenGuild = true;

                AchievementManager.SetAchievement("ACHIEVEMENT_3");
            }
            else
            {
                //クローズメニューの表示
                yield return this.MenuIsNotOpen.OpenMenuCo();
            }
        }

        yield return this.RPGSceneManager.MapChange.ChangeMapCo(Localize.Get("TOWN_LOCATION1", Local.OTHER), "", 0.0f, null);

        this.CharaMakeDummy.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Hidden at start, so it only appears while OpenGuild runs.
        this.CharaMakeDummy.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
