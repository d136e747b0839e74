/*
 * Defines a field-only spell that teaches the wrapped Magic to one party member. FieldAction finds
 * the wrapped spell's index and class in MagicManager's lists. If the target is dead, it yields
 * false. If the target already knows the spell, it shows a message and yields false. Otherwise it
 * marks the spell learned, may raise one MaxMP slot, shows a message and yields true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Schema;

[CreateAssetMenu(menuName = "Magic/Book")]
public class BookMagic : Magic
{
    /// <summary>
    /// The spell this book teaches; Name reads it directly, so it must be assigned on the asset.
    /// </summary>
    public Magic Magic;

    public override string Name
    {
        get
        {
            return Magic.Name;
        }
    }

    public override bool Field
    {
        get
        {
            return true;
        }
    }

    public override bool Battle
    {
        get
        {
            return false;
        }
    }

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        int MagicIndex = 0;
        MagicClass MagicClass = MagicClass.Mage;

        BattlePlayer battlePlayer = RPGSceneManager.BattleManager.Party[target];

        // Checks the Mage, Priest and Hero lists at the same index, in that order. If nothing
        // matches, index 0 of the Mage class is kept.
        for (int i = 0; i < RPGSceneManager.MagicManager.HeroMagic.Length; i++)
        {
            if (this.Magic == RPGSceneManager.MagicManager.MageMagic[i])
            {
                MagicIndex = i;
                MagicClass = MagicClass.Mage;
                break;
            }
            else if (this.Magic == RPGSceneManager.MagicManager.PriestMagic[i])
            {
                MagicIndex = i;
                MagicClass = MagicClass.Priest;
                break;
            }
            else if (this.Magic == RPGSceneManager.MagicManager.HeroMagic[i])
            {
                MagicIndex = i;
                MagicClass = MagicClass.Hero;
                break;
            }
        }

        if (battlePlayer.BattleParameter.Dead)
        {
            yield return false;
        }
        // 修行かどうか
        else if (battlePlayer.BattleParameter.MagicList(MagicClass)[MagicIndex])
        {
            AudioManager.PlayDecideSE();
            string tmpMessage = Localize.Get("MAGIC_FIELD_MESSAGE03", Local.OTHER);
            tmpMessage = tmpMessage.Replace("{name}", battlePlayer.CharaName);
            tmpMessage = tmpMessage.Replace("{magic}", Magic.Name);
            yield return RPGSceneManager.MessageBox.Open(tmpMessage);

            yield return false;
        }
        else
        {
            AudioManager.PlayDecideLargeSE();
            string tmpMessage = Localize.Get("MAGIC_FIELD_MESSAGE04", Local.OTHER);
            tmpMessage = tmpMessage.Replace("{name}", battlePlayer.CharaName);
            tmpMessage = tmpMessage.Replace("{magic}", Magic.Name);
            battlePlayer.BattleParameter.MagicList(MagicClass)[MagicIndex] = true;

            // MaxMP and MP are indexed by MagicIndex / 3, so spell index 4 uses slot 1.
            int index = MagicIndex / 3;

            // MaxMP for a slot grows only while it is below 9. MaxMPHosei is read before and after
            // the increment, and current MP rises by the difference, so the member gains exactly
            // the added capacity.
            if (battlePlayer.BattleParameter.MaxMP[index] < 9)
            {
                int tmp = battlePlayer.BattleParameter.MaxMPHosei[index];
                battlePlayer.BattleParameter.MaxMP[index]++;
                battlePlayer.BattleParameter.MP[index] += battlePlayer.BattleParameter.MaxMPHosei[index] - tmp;
            }

            yield return RPGSceneManager.MessageBox.Open(tmpMessage);
            AudioManager.PlayDecideSE();
            yield return true;
        }
    }
}
