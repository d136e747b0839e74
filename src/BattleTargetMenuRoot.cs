/*
 * Enemy target selection menu. It exposes the enemy under the cursor, restores the remembered
 * target, lifts its canvases above others while active, and moves to the monster index view on
 * Look.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class BattleTargetMenuRoot : MenuRoot
{
    public List<Enemy> TargetEnemies = new List<Enemy>();
    [SerializeField] GameObject keyGuideIndex = null;
    [SerializeField] MonsterIndexPage monsterIndexPage = null;
    [SerializeField] MenuRoot menuRootDummy = null;
    [SerializeField] Menu Menu;

    public Enemy SelectedEnemy
    {
        get
        {
            // A cursor beyond TargetEnemies gives null instead of throwing.
            if (_index < TargetEnemies.Count) { return TargetEnemies[_index]; }
            return null;
        }
    }

    protected override void Start()
    {
        base.Start();
        keyGuideIndex.SetActive(false);
    }

    protected override void OnIsActive()
    {
        // Sorting order is 999 while active and 10 otherwise. Every child Canvas, inactive ones
        // included, and the SortingGroup get the same value.
        SetLayer(999);
        keyGuideIndex.SetActive(true);
    }

    protected override void OnIsDeactive()
    {
        SetLayer(10);
        keyGuideIndex.SetActive(false);
    }

    private void SetLayer(int order)
    {
        foreach (Canvas cnvs in GetComponentsInChildren<Canvas>(true))
        {
            cnvs.sortingOrder = order;
        }
        GetComponent<SortingGroup>().sortingOrder = order;
    }

    protected override void ResetIndex()
    {
        base.ResetIndex();
        if (GameManager.IsRememberCommand)
        {
            int party = RPGSceneManager.BattleSystem.NowInputtingParty;
            Index = RPGSceneManager.BattleManager.Party[party].PreInputCommand.TargetEnemy;
        }
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        monsterIndexPage.gameObject.SetActive(false);
    }

    public override void InputLook()
    {
        base.InputLook();
        AudioManager.PlayDecideSE();
        // Look passes control from this menu to menuRootDummy through Menu.NextMenuRoot.
        Menu.NextMenuRoot(this, menuRootDummy);
    }
}
