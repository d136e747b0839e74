/*
 * Runs an enemy turn in which the acting enemy fills a dead slot of the encounter with a revived
 * copy of itself, or shows a failure message when no slot is dead. After the base action runs, it
 * scans the enemy list for a dead entry. It then slides a temporary sprite from the actor's
 * position to that slot, restores the slot's HP and condition and redraws it. Every wait is
 * divided by the battle speed read at the start.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/EnemyAction/Zoushoku")]
public class EnemyZoushoku : EnemyAction
{
    /// <summary>増殖する敵の本体</summary>
    [SerializeField] private EnemyImage EnemyPrefab = default;
    [SerializeField] private AudioClip se = default;

    public override IEnumerator Action(RPGSceneManager RPGSceneManager, int enemyNum)
    {
        var enemy = RPGSceneManager.BattleSystem.Encounter.Enemies[enemyNum];
        var battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        yield return base.Action(RPGSceneManager, enemyNum);
        
        //自分の分身を出す
        var zoushoku = false;//生存ステータスではないモンスターの配列があったらそこに生み出す
        int targetZoushoku = 0;
        // The scan starts at the actor's own index and wraps around: with 4 enemies and enemyNum 2
        // it checks 2, 3, 0, 1, and the first dead one wins.
        for (var i = 0; i < RPGSceneManager.BattleSystem.Encounter.Enemies.Count; i++)
        {
            int n = i + enemyNum;
            if(RPGSceneManager.BattleSystem.Encounter.Enemies.Count <= n) 
                n -= RPGSceneManager.BattleSystem.Encounter.Enemies.Count;
            if (RPGSceneManager.BattleSystem.Encounter.Enemies[n].Data.Dead)
            {
                targetZoushoku = n;
                zoushoku = true;
                break;
            }
        }

        if (zoushoku)
        {
            var s = Localize.Get("BATTLE_EMENY_ACTION7", Local.OTHER);
            s = s.Replace("{name}", enemy.Name);
            RPGSceneManager.BattleSystem.SystemMessage = s;
            RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0);
            yield return new WaitForSeconds(0.4f / battleSpeed);
            int step = 30;
            var posFrom = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[enemyNum];
            var posTo = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[targetZoushoku];//fromとtoはセットで
            // Thirty steps of 0.05 seconds each make the slide last 1.5 seconds at battle speed 1,
            // and proportionally less at higher speeds.
            Vector3 deltaPos = (posTo - posFrom) / (float)step;//移動位置

            var enemyZoushoku = Instantiate(EnemyPrefab, posFrom, Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
            // EnemiesPosition values are applied as local coordinates of the controller, so the
            // position is set again after parenting.
            enemyZoushoku.gameObject.transform.localPosition = posFrom;
            enemyZoushoku.image.GetComponent<SpriteRenderer>().sprite = enemy.Sprite;
            enemyZoushoku.SetAnimationSpeed(RPGSceneManager.BattleSystem.BattleSpeed);
            enemyZoushoku.SetLayer();
            AudioManager.PlaySE(se);
            for (var i = 0; i < step; ++i)  // step回移動する
            {
                yield return new WaitForSeconds(0.05f / battleSpeed);
                enemyZoushoku.gameObject.transform.localPosition += deltaPos;
            }

            // Snaps to the target so that rounding from adding deltaPos thirty times leaves no
            // offset.
            enemyZoushoku.gameObject.transform.localPosition = posTo;
            //空の部分に増える
            RPGSceneManager.BattleSystem.Encounter.Enemies[targetZoushoku].Data.HP =
                RPGSceneManager.BattleSystem.Encounter.Enemies[targetZoushoku].Data.MaxHP;
            // Together with the HP refill above, only HP and Condition of the target's existing
            // data are reset, and the slot keeps its other data. The temporary sprite is destroyed
            // once ResetEnemyImage has redrawn the slot.
            RPGSceneManager.BattleSystem.Encounter.Enemies[targetZoushoku].Data.Condition = Condition.ふつう;
            RPGSceneManager.BattleSystem.EnemyImageController.ResetEnemyImage(targetZoushoku);
            Destroy(enemyZoushoku.gameObject);
            yield return new WaitForSeconds(1f / battleSpeed);
        }
        else
        {
            var s = Localize.Get("BATTLE_EMENY_ACTION8", Local.OTHER);
            s = s.Replace("{name}", enemy.Name);
            RPGSceneManager.BattleSystem.SystemMessage = s;
            RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].Animator.Play("EnemyAction", 0, 0);
            yield return new WaitForSeconds(1.5f / battleSpeed);
        }
    }
}
