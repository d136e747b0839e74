/*
 * Sets the sprites for one party member in battle. SetImages copies six pose sprites from a
 * PlayerImages set onto six child renderers. SetImagesAndWeapon does the same and then picks the
 * weapon sprite. SetLayerSprite moves the pose set and the weapon onto one sorting layer.
 */
using UnityEngine;

public class BattlePlayerImage : BattleImage
{
    
    [SerializeField] GameObject imageSet;
    public GameObject Battle;
    public GameObject BattleWalk;
    public GameObject BattleAction;
    public GameObject BattleDown;
    public GameObject BattleDamage;
    public GameObject BattleDead;
    [SerializeField] private SpriteRenderer WeaponSprite;

    /// <summary>
    /// Each pose object must carry a SpriteRenderer, or the matching sprite assignment below fails.
    /// </summary>
    public void SetImages(PlayerImages PlayerImages)
    {
        SpriteRenderer sBattle = Battle.GetComponent<SpriteRenderer>();
        SpriteRenderer sBattleWalk = BattleWalk.GetComponent<SpriteRenderer>();
        SpriteRenderer sBattleAction = BattleAction.GetComponent<SpriteRenderer>();
        SpriteRenderer sBattleDown = BattleDown.GetComponent<SpriteRenderer>();
        SpriteRenderer sBattleDamage = BattleDamage.GetComponent<SpriteRenderer>();
        SpriteRenderer sBattleDead = BattleDead.GetComponent<SpriteRenderer>();

        sBattle.sprite = PlayerImages.Battle;
        sBattleWalk.sprite = PlayerImages.BattleWalk;
        sBattleAction.sprite = PlayerImages.BattleAction;
        sBattleDown.sprite = PlayerImages.BattleDown;
        sBattleDamage.sprite = PlayerImages.BattleDamage;
        sBattleDead.sprite = PlayerImages.BattleDead;
    }


    public void SetLayerSprite(int layerID)
    {
        // The SortingGroup on imageSet moves the pose children as one unit. The weapon renderer is
        // given the same layer on its own line.
        imageSet.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerID = layerID;
        WeaponSprite.sortingLayerID = layerID;
    }



    public void SetImagesAndWeapon(BattlePlayer battlePlayer, bool isEquipingWeapon = false)
    {
        SetImages(battlePlayer.PlayerImages);

        // With the equipping flag, any weapon is shown. Without the flag, a missing weapon or an
        // IsTouteki weapon clears the sprite, and any other weapon is shown.
        if (isEquipingWeapon && battlePlayer.BattleParameter.AttackWeapon != null)
        {
            WeaponSprite.sprite = battlePlayer.BattleParameter.AttackWeapon.WeaponImage;
        }
        else if (battlePlayer.BattleParameter.AttackWeapon == null)
        {
            WeaponSprite.sprite = null;
        }
        else if (battlePlayer.BattleParameter.AttackWeapon.IsTouteki)
        {
            WeaponSprite.sprite = null;
        }
        else
        {
            WeaponSprite.sprite = battlePlayer.BattleParameter.AttackWeapon.WeaponImage;
        }
    }
}
