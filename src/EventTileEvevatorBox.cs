/*
 * Provides the elevator's box tile. On Init it registers itself as the map's Elevator so the
 * elevator tile can reach it. Stepping on it before the elevator is enabled shows a message while
 * a copy of eventObj is spawned above the tile and blinks. After the message, a timer deletes that
 * copy six seconds later. DestroyClone is public so the elevator tile can remove the copy before
 * the timer does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileEvevatorBox : MapEventTile
{

    [SerializeField] private GameObject eventObj;

    private GameObject clone;

    public override void Init(RPGSceneManager manager, Map map)
    {
        base.Init(manager, map);
        // Later calls to Map.Elevator and ActiveMap.Elevator in the elevator tile depend on this
        // registration.
        map.Elevator = this;
    }

    public override IEnumerator OnTile(Player player = null)
    {
        // 使ったなら不要
        if (RPGSceneManager.EventFlag.IsEnableUseElevator) yield break;

        if (player != null)
        {
            player.StopAnimation();

            // クローンを生成してそちらを表示する
            StartCoroutine(CloneOpenCo());

            // メッセージ表示
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE59", Local.OTHER));
            StartCoroutine(CloneCloseCo());
        }
    }

    private IEnumerator CloneOpenCo()
    {
        // すでにクローンが存在しているなら処理しない
        if (clone != null) yield break;

        // 少し待って開始
        yield return new WaitForSeconds(0.25f);
        // クローンを生成
        clone = Instantiate(eventObj, Vector3.zero, Quaternion.identity, RPGSceneManager.CanvasObj.transform);

        // The copy is spawned at the origin under the canvas, then moved to 1.75 units above this
        // tile.
        clone.transform.position = gameObject.transform.position + Vector3.up * 1.75f;
        // The blink runs five on/off cycles of 0.5 s each, 2.5 s in total. The null checks let
        // DestroyClone run midway without an error.
        for (int i = 0; i < 5; ++i)
        {
            // チカチカしていたり点灯してたりする
            if (clone != null) clone.SetActive(true);
            yield return new WaitForSeconds(0.25f);
            if (clone != null) clone.SetActive(false);
            yield return new WaitForSeconds(0.25f);
        }

        // 念の為最後にONにしておく
        if (clone != null) clone.SetActive(true);
    }

    /// <summary>
    /// Checks for a copy only at the moment it is called. If none exists then, nothing is
    /// scheduled; otherwise the copy is deleted six seconds later unless it is already gone.
    /// </summary>
    private IEnumerator CloneCloseCo()
    {
        // クローンがなければ処理しない
        if (clone == null) yield break;

        // エレベーター用のイベントが呼ばれたら消す
        yield return new WaitForSeconds(6);

        // もしイベント終了後もクローンが残っていたら自動で消す
        if (clone != null) DestroyClone();
    }

    /// <summary>
    /// クローンを削除する
    /// </summary>
    public void DestroyClone()
    {
        Destroy(clone);
        // Clearing the reference lets CloneOpenCo spawn a new copy the next time the tile is
        // stepped on.
        clone = null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        yield return null;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
