/*
 * Runs an elevator tile. Inspecting it while facing up does one of two things. If the elevator is
 * not yet enabled, it checks for a key item and unlocks the elevator. Once enabled, it runs a
 * floor-change ride. The ride asks for a floor number, rejects 0 and floors above the trial limit,
 * then moves the player and the elevator sprite together for 100 frames before the map manager
 * switches floors. The player's sorting layer is saved before the ride and restored after the
 * floor change. The elevator box's clone is removed at the start, and the tile-map mask is cleared
 * once the new floor is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTileElevator : MapEventTile
{
    [SerializeField] private Item itemKey;
    [SerializeField] private AudioClip se;

    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }
    
    /// <summary>
    /// タイルを調べるを実行した
    /// </summary>
    /// <returns></returns>
    public override IEnumerator InspectTile(Player player = null)
    {
        // Only an inspection made while facing up does anything; any other facing goes straight to
        // the end.
        if (player.PlayerDirection == Vector3Int.up)
        {
            // 箱のクローンが存在しているなら削除
            RPGSceneManager.ActiveMap.Elevator.DestroyClone();
            // エレベーターを使えるようになっていたら処理
            if (RPGSceneManager.EventFlag.IsEnableUseElevator)
            {
                // This prompt fills MessageWindow.FloorNum, which the following checks read; 0
                // means the player cancelled.
                yield return RPGSceneManager.MessageWindow.ShowMessageElevator(Localize.Get("ENENT_MESSAGE02", Local.OTHER), null, true);
                // 階層指定が0ならキャンセル
                if (RPGSceneManager.MessageWindow.FloorNum == 0) { yield break; }

                // 体験版の制限階以上に行こうとした場合は動かずメッセージを表示して終了
                if (RPGSceneManager.MessageWindow.FloorNum > GameManager.FloorNumTrial
                    && GameManager.IsTrial)
                {
                    // The ride is refused only when both conditions hold. For example, with a
                    // limit of 5, choosing 6 stops here and choosing 5 goes on.
                    yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("TRIAL_MESSAGE02", Local.OTHER));
                    yield break;
                }

                // 移動座標を保存
                var pos = RPGSceneManager.Player.Pos;
                // 下の方の画層で移動すると上の画層に移動する謎の現象を回避するために画層を取得
                var layer = RPGSceneManager.Player.GetLayer;
                // プレイヤーの動きに合わせるために、箱を前に出す
                Map.Elevator.GetComponent<SpriteRenderer>().sortingLayerID = layer;

                // The sign of dir sets the ride's direction. Choosing the current floor or a
                // higher one keeps 1, so the sprites drift upward.
                int dir = 1;
                if (RPGSceneManager.MessageWindow.FloorNum < RPGSceneManager.MapManager.Floor)
                {
                    // 下の階に行くならマイナスの値で計算、プレイヤーが消えるのでマスクを上書き
                    dir = -1;
                    Map.SetObjectMask();
                }

                // プレイヤーを少し上に移動させて元の位置に戻す演出
                AudioManager.PlaySE(se);
                // On frame i both sprites shift i*dir/100 units, so after 100 frames they have
                // moved 0+1+…+99 = 4950/100 = 49.5 units in total. This is purely visual and is
                // undone when Pos is restored below.
                for (int i = 0; i < 100; ++i)
                {
                    // プレイヤーの座標だけ、エレベーターの座標に沿ってずらす
                    // エレベータに乗っている演出
                    RPGSceneManager.Player.transform.position += Vector3.up * i * dir / 100;
                    Map.Elevator.transform.position += Vector3.up * i * dir / 100;
                    yield return null;

                    // 下の階に行くならここで画層リセット
                    if (i == 10 && dir == -1)
                    {
                        // Only on a downward ride, at frame 10, the player's layer is reset and
                        // the elevator is hidden. The elevator stays inactive for the rest of the
                        // ride.
                        RPGSceneManager.Player.SetLayer(0);
                        Map.Elevator.gameObject.SetActive(false);
                    }
                }

                // 下の階に行くときはここでリセットされてるけど、上の階に行くときはリセットされてないので、
                // 一応ここでもリセット、リセットして座標も戻す
                RPGSceneManager.Player.SetLayer(0);
                // Restoring the saved Pos cancels the drift added by the loop before the floor
                // change begins.
                RPGSceneManager.Player.Pos = pos;

                // マップの変更
                yield return RPGSceneManager.MapManager.SetFloorNum(RPGSceneManager.MessageWindow.FloorNum);

                // 変更終わったらここでプレイヤーの画層戻す
                RPGSceneManager.Player.SetLayer(layer);

                // マップの変更が終わったタイミングで、別のエレベーターのクローンも削除する
                RPGSceneManager.MapManager.DestroyTileMapMask();
            }
            else    // 使えないなら鍵を確認、鍵が入手済みならメッセージを表示して使用可能の状態に
            {
                // The key only unlocks the elevator by setting the event flag. The ride itself
                // needs another inspection, after which this check is skipped.
                if (RPGSceneManager.BattleManager.Items.Contains(itemKey))
                {
                    string message = Localize.Get("ENENT_MESSAGE01", Local.OTHER ).Replace("{name}", RPGSceneManager.TopCharacterName);
                    yield return RPGSceneManager.MessageWindow.ShowMessage(message);
                    RPGSceneManager.EventFlag.IsEnableUseElevator = true;
                }
                else
                {
                    // メッセージ表示のみ
                    yield return RPGSceneManager.MessageWindow.ShowMessage(Message);
                }
            }
        }
        yield break;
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
