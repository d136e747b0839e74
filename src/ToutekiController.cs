/*
 * Animates a thrown object between a party member's image and an enemy image. A player throw
 * starts 4 units left of the player and flies to the enemy; an enemy throw swaps the ends, starts
 * 4 units right of the enemy and mirrors the sprite. Each call starts its own coroutine, which
 * moves a fresh effect instance each frame and destroys it on arrival.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 投擲演出のコントローラー
/// </summary>
public class ToutekiController : MonoBehaviour
{
    /// <summary>
    /// 管理者、プレイヤーから扱うため再定義
    /// </summary>
    private RPGSceneManager rpgSceneManager;

    /// <summary>
    /// 投擲演出のプレハブ
    /// </summary>
    [SerializeField]
    private ToutekiEffect toutekiEffect;

    /// <summary>
    /// 管理者
    /// </summary>
    private RPGSceneManager RPGSceneManager
    {
        get
        {
            if (rpgSceneManager == null)
            {
                // If no object named RPGScene exists, GetComponent is called on null and throws.
                rpgSceneManager = GameObject.Find("RPGScene").GetComponent<RPGSceneManager>();
            }
            return rpgSceneManager;
        }
    }

    /// <summary>
    /// 投擲演出開始処理
    /// </summary>
    /// <param name="partyNum">攻撃したプレイヤーの番号</param>
    /// <param name="enemyNum">攻撃した敵の番号</param>
    public void ToutekiEffectOpen(int partyNum, int enemyNum)
    {
        StartCoroutine(ToutekiEffectOpenCo(partyNum, enemyNum));
    }

    /// <summary>
    /// 敵からの投擲演出開始処理
    /// </summary>
    /// <param name="partyNum">攻撃された番号</param>
    /// <param name="enemyNum">攻撃した敵の番号</param>
    public void EnemyToutekiEffectOpen(int partyNum, int enemyNum)
    {
        StartCoroutine(ToutekiEffectOpenCo(partyNum, enemyNum, true));
    }

    /// <summary>
    /// 投擲演出処理
    /// </summary>
    /// <param name="partyNum">番号</param>
    /// <param name="enemyNum">番号</param>
    /// <param name="isEnemy">敵か</param>
    private IEnumerator ToutekiEffectOpenCo(int partyNum, int enemyNum, bool isEnemy = false)
    {
        Vector3 defaultPos = RPGSceneManager.BattleSystem.BattleImageController.battlePlayerImages[partyNum].gameObject.transform.position;
        Vector3 targetPos = RPGSceneManager.BattleSystem.EnemyImageController.EnemyImagesList[enemyNum].transform.position;
        if (isEnemy)
        {
            Vector3 temporary = defaultPos;
            defaultPos = targetPos;
            targetPos = temporary;
            defaultPos += Vector3.right * 4;
        }
        else
        {
            defaultPos += Vector3.left * 4;
        }
        ToutekiEffect effect = Instantiate(toutekiEffect, defaultPos, Quaternion.identity, transform);
        effect.gameObject.transform.position = defaultPos;
        if (isEnemy)
        {
            effect.gameObject.transform.localScale = new Vector3(-1, 1, 1);
            effect.SetSpriteEnemy();
        }
        else
        {
            effect.SetSprite(RPGSceneManager.BattleManager.Party[partyNum]);
        }
        // Reads the backing field, which the property access above has already filled. The step is
        // fixed from the first frame's deltaTime: at 1/60 s and speed 1 it is 0.05, so the flight
        // takes 20 frames; speed 2 halves that.
        float deltaT = 3 * Time.deltaTime * rpgSceneManager.BattleSystem.BattleSpeed;
        for (int i = 0; i * deltaT < 1; i++)
        {
            effect.gameObject.transform.position = Vector3.Lerp(defaultPos, targetPos, i * deltaT); ;
            yield return null;
        }
        // Snaps to the exact target before destruction, since the loop stops short of t = 1.
        effect.gameObject.transform.position = targetPos;
        Destroy(effect.gameObject);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
