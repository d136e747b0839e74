/*
 * Base for class lists. CharaClassMenuDefault greys every row, routes it to MoveTargetError and
 * marks it locked. CharaClassUpdate then unlocks the rows the given character can take, whitening
 * the name and routing the row to MoveTarget. isEnableChangeClass holds one flag per row, indexed
 * like MenuItems, and subclasses read it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClassJobMenuRoot : MenuRoot
{
    public MenuRoot MoveTarget;
    public MenuRoot MoveTargetError;
    protected List<bool> isEnableChangeClass = new List<bool>();

    public virtual void CharaClassUpdate(BattlePlayer battlePlayer)
    {
        CharaClassMenuDefault();
        // A null character gets only the defaults, so every row stays locked and leads to the
        // error menu.
        if(battlePlayer == null)
        {
            return;
        }
        for (int i = 0; i < MenuItems.Length; i++)
        {
            // Row i stands for ClassJob i + 1, so rows with no matching enum value are skipped and
            // keep their defaults. For example, with 8 enum names, only rows 0 to 6 are checked.
            if (i + 1 < System.Enum.GetNames(typeof(ClassJob)).Length)
            {
                if (battlePlayer.IsEnableChangeClass((ClassJob)(i + 1)))
                {
                    MenuItems[i].Text = RPGSceneManager.InitParameterManager.ClassParameters[(i + 1)].ClassJobName;
                    MenuItems[i].TextObj.color = new Color(1f, 1f, 1f, 1f);
                    isEnableChangeClass[i] = true;
                }
                if (isEnableChangeClass[i])
                {
                    MenuItems[i].MoveTargetObj = MoveTarget;
                }
                else
                {
                    MenuItems[i].MoveTargetObj = MoveTargetError;
                }
            }
        }
    }

    protected virtual void CharaClassMenuDefault()
    {
        isEnableChangeClass.Clear();
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItems[i].MoveTargetObj = MoveTargetError;
            // Multiplying white by 0x75/255 grey gives the dim tint for locked rows.
            MenuItems[i].TextObj.color = new Color(0xFF / 255f, 0xFF / 255f, 0xFF / 255f, 0xFF / 255f) * new Color(0x75 / 255f, 0x75 / 255f, 0x75 / 255f, 0xFF / 255f);
            isEnableChangeClass.Add(false);
            // The first five rows show their class name even while locked, and later rows show ？？？
            // until unlocked.
            if(i < 5){
                MenuItems[i].Text = RPGSceneManager.InitParameterManager.ClassParameters[(i + 1)].ClassJobName;
            }else{
                MenuItems[i].Text = "？？？";
            }
        }
    }
}
