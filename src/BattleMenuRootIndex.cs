/*
 * Browses monster index pages for the current battle targets, starting from the enemy selected in
 * BattleTargetMenuRoot. Left and Right cycle through TargetEnemies, and Look closes the page.
 */
using System.Linq;
using UnityEngine;
public class BattleMenuRootIndex : MenuRoot
{
    [SerializeField] BattleTargetMenuRoot battleTargetMenuRoot = null;
    [SerializeField] MonsterIndexPage monsterIndexPage = null;
    [SerializeField] GameObject keyGuide = null;

    int _indexEnemy = 0;
    int IndexEnemy
    {
        get { return _indexEnemy; }
        // Wraps around: below 0 goes to the last target and past the end goes to 0, so with 3
        // targets, index 2 plus one gives 0. Every set redraws the page.
        set
        {
            if (value < 0)
            {
                _indexEnemy = battleTargetMenuRoot.TargetEnemies.Count - 1;
            }
            else if (value >= battleTargetMenuRoot.TargetEnemies.Count)
            {
                _indexEnemy = 0;
            }
            else
            {
                _indexEnemy = value;
            }
            SetText(battleTargetMenuRoot.TargetEnemies[_indexEnemy]);
        }
    }

    bool IsOnlyLookedEnemy(Enemy enemy)
    {
        // True when no monster index entry shares the enemy's name.
        return !RPGSceneManager.MonsterIndex.EnemyIndexList.Any(item => enemy.Name == item.Name);
    }

    private void SetText(Enemy enemy)
    {
        monsterIndexPage.SetText(enemy, false, IsOnlyLookedEnemy(enemy),false,true);
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        SetText(battleTargetMenuRoot.SelectedEnemy);
        // Assigned to the field rather than the property, so the page drawn above isn't drawn
        // again.
        _indexEnemy = battleTargetMenuRoot.Index;
        keyGuide.SetActive(!(battleTargetMenuRoot.TargetEnemies.Count == 1));
    }

    public override void InputLook()
    {
        base.InputLook();
        AudioManager.PlayDecideSE();
        InputCancel();
    }

    public override void InputRight()
    {
        base.InputRight();
        if (battleTargetMenuRoot.TargetEnemies.Count != 1)
        {
            AudioManager.PlayDecideSE();
            IndexEnemy++;
        }
    }

    public override void InputLeft()
    {
        base.InputLeft();
        if (battleTargetMenuRoot.TargetEnemies.Count != 1)
        {
            AudioManager.PlayDecideSE();
            IndexEnemy--;
        }
    }
}
