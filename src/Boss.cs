/*
 * Map NPC that starts a fixed boss battle when talked to, passing its own intro and loop music.
 * After the battle it branches in order: a party wipe clears InDungeon and returns; an escape
 * restores the submenu and map music and leaves the boss in place; a win restores them, flickers
 * the boss, runs the BeatBossCo hook and removes the boss from the map.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ボス
/// </summary>
public class Boss : NPC
{
    /// <summary>
    /// ボスとの戦闘
    /// </summary>
    [SerializeField]
    private EncounterEnemies encounter;

    /// <summary>
    /// ボス戦BGM開始前の音楽
    /// </summary>
    [SerializeField]
    private AudioClip intro;
    /// <summary>
    /// ボス戦BGM
    /// </summary>
    [SerializeField]
    private AudioClip loop;
    
    /// <summary>
    /// 機能の追加
    /// </summary>
    public override void InitNPC()
    {
        // Base setup runs first so facing down is applied last.
        base.InitNPC();
        //下を向かせる
        SetDirection(Vector3Int.down);
    }

    protected override IEnumerator TalkNPC()
    {
        // Pre-battle lines are shown only when there are any.
        if (Messages.Count != 0)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage("", Messages, true);
        }
        yield return RPGSceneManager.BattleSystem.EncountEnemy(encounter, false, false, intro, loop);
        // The wipe branch returns before the submenu or map music are restored.
        if (RPGSceneManager.BattleManager.IsZenmetsu)
        {
            RPGSceneManager.InDungeon = false;
            yield break;
        }
        // An escaped boss is not destroyed, so talking to it again restarts the fight.
        if (RPGSceneManager.BattleSystem.IsRun)
        {
            RPGSceneManager.SubMenu.ResetSubMenu();
            RPGSceneManager.MapManager.ActiveMap.PlayBGM();
            yield break;
        }
        RPGSceneManager.SubMenu.ResetSubMenu();
        RPGSceneManager.MapManager.ActiveMap.PlayBGM();
        yield return new WaitForSeconds(0.5f);
        //一瞬見えなくなる演出
        for (int i = 0; i < 3; i++)
        {
            SetActiveChild(false);
            yield return new WaitForSeconds(0.05f);
            SetActiveChild(true);
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < 10; i++)
        {
            SetActiveChild(false);
            yield return new WaitForSeconds(0.05f);
            SetActiveChild(true);
            yield return new WaitForSeconds(0.05f);
        }
        SetActiveChild(false);
        // Runs while the children are hidden and before DestroyNPC; subclasses override it for
        // post-victory events.
        yield return BeatBossCo();
        RPGSceneManager.ActiveMap.DestroyNPC(this);
    }

    /// <summary>
    /// ボスを倒したあとの処理
    /// </summary>
    protected virtual IEnumerator BeatBossCo()
    {
        yield return null;
    }

    /// <summary>
    /// 子オブジェクトのアクティベート
    /// </summary>
    /// <param name="isActive">子オブジェクトの表示設定</param>
    protected void SetActiveChild(bool isActive)
    {
        // Only child objects are toggled, never the boss object itself, because deactivating it
        // would stop this running coroutine.
        Transform tf = transform;
        for (int i = 0; i < tf.childCount; i++)
        {
            if (tf.GetChild(i) != tf)
            {
                tf.GetChild(i).gameObject.SetActive(isActive);
            }
        }
    }
}
