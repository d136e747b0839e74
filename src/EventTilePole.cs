/*
 * Cuts the pillar when a special command is used on it. It removes the pillar's sprite and creates
 * pillarCut as a child of this tile. After 1.5 s it records the break, grants an achievement and
 * calls BreakTile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class EventTilePole : MapEventTile
{
    /// <summary> 削った柱のオブジェクト </summary>
    [SerializeField] private GameObject pillarCut;

    public override IEnumerator OnTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        yield return null;
    }

    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        // コマンドのみ発生 何回もいらない
        SpriteRenderer.sprite = null;

        // 切れ込みの切り替え
        Instantiate(pillarCut, transform);

        // The cut pillar stays visible for 1.5 s before the break is recorded.
        yield return new WaitForSeconds(1.5f);

        // 子供のタイルを削除
        RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;

        // アチーブメント
        AchievementManager.SetAchievement("ACHIEVEMENT_22");

        // 壊れる
        BreakTile();

        yield return null;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
