/*
 * Deals single-target spell damage to one enemy, scaled or gated by that enemy's resistance to
 * this MagicType; FieldAction only yields null. BattleAction resolves the target index and
 * computes damage plus the weak and guard flags. It then lets BattleSystem.TargetChange pick the
 * enemy to hit and either shows a miss or plays the hit effect, message and EnemyDamage. Every
 * path ends with the EnemyDead check.
 */
using UnityEngine;

//単体攻撃魔法
[CreateAssetMenu(menuName = "Magic/SingleAttack")]
public class SingleAttackMagic : Magic
{
    //ダメージ(最大)
    [SerializeField]
    private int maxDamage;
    public int MaxDamage
    {
        get
        {
            return maxDamage;
        }
    }

    //ダメージ(最小)
    [SerializeField]
    private int minDamage;
    public int MinDamage
    {
        get
        {
            return minDamage;
        }
    }

    public override System.Collections.IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;

        yield return base.BattleAction(RPGSceneManager, party, target);

        var targetNumber = RPGSceneManager.BattleSystem.TargetNumber(target);

        var damage = 0;

        var resistance = RPGSceneManager.BattleSystem.Encounter.Enemies[targetNumber].Data.MagicResistance(this.MagicType);

        bool isWeak = false;

        var isGuard = false;

        if (resistance == 0)//耐性0は魔法で攻撃したとき無効
        {
            isWeak = false;
            isGuard = true;
        }
        else if (resistance > 1)//耐性が1より多い(弱点)
        {
            isWeak = true;
            isGuard = false;
        }
        else
        {
            isWeak = false;
            isGuard = false;
        }

        if (resistance >= 1)//耐性1以上はかならず当たる
        {
            // Example: a roll of 20 with resistance 1.5 gives (int)(20 * 1.5) = 30 and isWeak
            // true. With resistance exactly 1 the damage stays 20 and isWeak is false.
            damage = (int)((float)BattleManager.RandomInt(minDamage, maxDamage) * resistance);//ダメージをランダムで出した後、耐性を掛けて強化処理をする
        }
        else if (BattleManager.RandomFloat(resistance))//耐性による抽選
        {
            // Below 1, resistance acts as the chance passed to RandomFloat, and a successful roll
            // deals unscaled damage. Resistance 0 also reaches this roll, with isGuard already
            // set.
            damage = BattleManager.RandomInt(minDamage, maxDamage);//ダメージをランダムで出しておく
        }
        else
        {
            damage = 0;//ダメージを0にして当たらないようにする
        }

        // Resistance and the weak and guard flags come from the enemy resolved before this call,
        // even if TargetChange moves targetNumber to another enemy.
        RPGSceneManager.BattleSystem.TargetChange(ref targetNumber, damage);//対象の死亡チェックをして、生存しているキャラの番号を取得する
        
        // Any zero damage is shown as a miss, including a roll that comes out 0.
        if (damage == 0)
        {
            RPGSceneManager.BattleSystem.StartCoroutine(RPGSceneManager.BattleSystem.EnemyMiss(targetNumber, isGuard));//攻撃失敗
            yield return new WaitForSeconds(1.5f / battleSpeed);
        }
        else
        {
            // flash comes from the base Magic and adds the enemy hit animation on top of the
            // effect.
            if (flash)
            {
                RPGSceneManager.BattleSystem.EnemyImageController.PlayAnime(targetNumber, "EnemyHitMagic");
            }

            var anime = Instantiate(BattleEffect, RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[targetNumber], Quaternion.identity, RPGSceneManager.BattleSystem.EnemyImageController.transform);
            anime.gameObject.transform.localPosition = RPGSceneManager.BattleSystem.Encounter.EnemiesPosition[targetNumber];
            anime.GetComponent<Animator>().SetFloat("speed", battleSpeed);

            string messageText = Localize.Get(BattleMessageKey, Local.OTHER).Replace("{name}", RPGSceneManager.BattleSystem.Encounter.Enemies[targetNumber].Name);
            RPGSceneManager.BattleSystem.SystemMessage = messageText;//バトルメッセージ処理

            //待機
            yield return new WaitForSeconds(waitTime / battleSpeed);

            //ダメージ処理
            yield return RPGSceneManager.BattleSystem.EnemyDamage(targetNumber, damage, isWeak);
        }

        //死亡チェック
        yield return RPGSceneManager.BattleSystem.EnemyDead();

        yield return null;
    }

    public override System.Collections.IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
