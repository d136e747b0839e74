/*
 * Holds one character's sprites as an asset: eight field poses grouped by facing and seven battle
 * poses. PlayerImageManager recolors all of them except BattleDead and BattleStone.
 */
using UnityEngine;

/// <summary>
/// プレイヤーイメージSetFile
/// </summary>
[CreateAssetMenu(menuName = "Player/ImageSet")]
public class PlayerImages : ScriptableObject
{
    public Sprite FieldFrontA;
    public Sprite FieldFrontB;
    public Sprite FieldFrontC;
    public Sprite FieldLeftD;
    public Sprite FieldLeftE;
    public Sprite FieldBackF;
    public Sprite FieldBackG;
    public Sprite FieldBackH;
    public Sprite Battle;
    public Sprite BattleAction;
    public Sprite BattleDamage;
    public Sprite BattleDead;
    public Sprite BattleDown;
    public Sprite BattleStone;
    public Sprite BattleWalk;

}
