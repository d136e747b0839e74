/*
 * Creates party members from preset BattlePlayer templates and places them in BattleManager's
 * party. MakeNewCharacter clones a default player under BattleManager and copies a template's
 * battle parameters and image number into it. The Add methods then seat the new member in a
 * preferred party slot or the first free slot, or add it to the PlayableChara list when the party
 * is full.
 */
using UnityEngine;

/// <summary>
/// 二人目以降のプレイヤーキャラクター
/// </summary>
public class PresetCharacters : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager;

    [SerializeField] private BattlePlayer defaultBattlePlayer;

    /// <summary> 主人公のステータス </summary>
    public BattlePlayer MainCharacter;

    /// <summary> 二人目が加入するときの初期ステータス </summary>
    public BattlePlayer SecondCharacter;

    /// <summary> 三人目が加入するときの初期ステータス </summary> 
    public BattlePlayer ThirdCharacter; 

    /// <summary>
    /// 新たにキャラクターが加入するとき
    /// </summary> 
    public BattlePlayer MakeNewCharacter(BattlePlayer status,string charaName)
    {
        // The clone comes from defaultBattlePlayer, not from the template, so only the copied
        // parameters, the name and the image number come from status.
        var player = Instantiate(defaultBattlePlayer,RPGSceneManager.BattleManager.transform);
        status.BattleParameter.CopyTo(player.BattleParameter);
        player.CharaName = charaName;
        player.ImageNumber = status.ImageNumber;
        return player;
    }

    /// <summary> 
    /// ニューゲームで主人公が初めて加入するとき
    /// </summary> 
    public BattlePlayer NewGameCharacter(string charaName)
    {
        return MakeNewCharacter(MainCharacter,charaName);
    }

    /// <summary>
    /// パーティー空きの順番に代入する
    /// </summary> 
    public void AddSecondCharacter(string charaName)
    {
        var player = MakeNewCharacter(SecondCharacter, charaName);
        player.IsSecondCharacter = true;
        // Party needs at least three entries for this index, and at least four for
        // AddThirdCharacter.
        if (RPGSceneManager.BattleManager.Party[2] == null)
            RPGSceneManager.BattleManager.Party[2] = player;
        else
        {//パーティー空きの順番に代入する
            for (var i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
            {
                if (RPGSceneManager.BattleManager.Party[i]==null)
                {
                    RPGSceneManager.BattleManager.Party[i] = player;
                    return;
                }
                // On the last index with no free slot, the player goes to PlayableChara instead;
                // with a non-empty party, every path through the loop returns here or above.
                if (i == RPGSceneManager.BattleManager.Party.Length-1)
                {
                    RPGSceneManager.BattleManager.PlayableChara.Add(player);
                    return;
                }
            }
        }
        // Reached only when slot 2 was free, because each loop path returns before this line.
        AchievementManager.SetAchievement("ACHIEVEMENT_1");
    }

    /// <summary>
    /// 空きの優先順位は参加者３人目→２人目で聖戦士使用的な感じ
    /// </summary> 
    public void AddThirdCharacter(string charaName)
    {
        var player = MakeNewCharacter(ThirdCharacter,charaName);
        player.IsThirdCharacter = true;    
        // Slot 3 is tried first, then slot 1, then the first empty slot in index order.
        if (RPGSceneManager.BattleManager.Party[3] == null)
            RPGSceneManager.BattleManager.Party[3] = player;
        else if (RPGSceneManager.BattleManager.Party[1] == null)
            RPGSceneManager.BattleManager.Party[1] = player;
        else
        {//パーティー空きの順番に代入する
            for (var i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
            {
                if (RPGSceneManager.BattleManager.Party[i]==null)
                {
                    RPGSceneManager.BattleManager.Party[i] = player;
                    return;
                }
                if (i == RPGSceneManager.BattleManager.Party.Length-1)
                {
                    RPGSceneManager.BattleManager.PlayableChara.Add(player);
                    return;
                }
            }
        }
        // As with the second character, only a placement into slot 3 or slot 1 reaches this call.
        AchievementManager.SetAchievement("ACHIEVEMENT_2");
    }
}
