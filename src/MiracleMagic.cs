/*
 * Battle spell that offers a random choice of other spells and casts the one picked. It first
 * clears the caster's learned flag for itself. It then draws distinct entries from
 * miracleMagicList and fills each item on the first page of MiracleMagicMenu with their
 * descriptions. It opens the menu and waits while IsSelecting holds. The chosen spell's
 * BattleAction then runs in full, followed by a closing message naming the caster and this spell.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;

[CreateAssetMenuAttribute(menuName = "Magic/Miracle")]
public class MiracleMagic : Magic
{
    [SerializeField] private List<Magic> miracleMagicList = new List<Magic>();

    private List<int> magicNumList = new List<int>();
    private List<int> selectedMagicNumList = new List<int>();

    public override IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        MiracleMagicMenu MiracleMagicMenu = RPGSceneManager.BattleSystem.MiracleMagicMenu;

        // MagicClass and MagicNum come from MagicManager.Start, and the flag at that slot in the
        // caster's matching table is set to false.
        switch (MagicClass)
        {
            case MagicClass.Mage:
                BattleManager.Party[party].BattleParameter.MageMagic[MagicNum] = false;
                break;
            case MagicClass.Priest:
                BattleManager.Party[party].BattleParameter.PriestMagic[MagicNum] = false;
                break;
            case MagicClass.Hero:
                BattleManager.Party[party].BattleParameter.HeroMagic[MagicNum] = false;
                break;
            default:
                break;
        }

        // Both lists are fields on the shared asset, so they are emptied at each cast.
        magicNumList.Clear();
        selectedMagicNumList.Clear();

        for (int i = 0; i < miracleMagicList.Count; i++)
        {
            magicNumList.Add(i);
        }

        // Sampling without repeats: with 5 spells and 3 items, picking position 1 of [0,1,2,3,4]
        // takes 1 and leaves [0,2,3,4] for the next draw. miracleMagicList needs at least as many
        // entries as the menu has items.
        for (int i = 0; i < MiracleMagicMenu.FirstMenuRoot.MenuItems.Length; i++)
        {
            int selectedNum = Random.Range(0, magicNumList.Count);
            selectedMagicNumList.Add(magicNumList[selectedNum]);
            magicNumList.Remove(selectedMagicNumList[i]);

            MiracleMagicMenu.FirstMenuRoot.MenuItems[i].Text = miracleMagicList[selectedMagicNumList[i]].Description;
        }

        yield return new WaitForSeconds(0.5f / battleSpeed);

        MiracleMagicMenu.Open();

        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get(BattleMessageKey, Local.OTHER);

        while (MiracleMagicMenu.IsSelecting)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f / battleSpeed);

        // SelectNumber is the index of the chosen menu item, mapped back to its spell through
        // selectedMagicNumList.
        yield return miracleMagicList[selectedMagicNumList[MiracleMagicMenu.SelectNumber]].BattleAction(RPGSceneManager, party, target);

        // This message replaces whatever the inner spell left on screen.
        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("MAGIC_BATTLE_MESSAGE_MIRACLE1", Local.OTHER).Replace("{name}", BattleManager.Party[party].CharaName).Replace("{magic}", Name);

        yield return new WaitForSeconds(1.5f / battleSpeed);
    }

    public override IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        yield return null;
    }
}
