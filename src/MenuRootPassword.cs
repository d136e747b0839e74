/*
 * Password menu where up and down change the current item's digit from 0 to 9 with wraparound,
 * refresh the message window's password display and play the decide sound.
 */
using UnityEngine;

public class MenuRootPassword : MenuRoot
{
    [SerializeField] MessageWindow MessageWindow;

    public override void InputUp()
    {
        base.InputUp();
        // The digit wraps: up on 9 gives 0, and down on 0 gives 9. The base move runs first.
        if (CurrentItem.count >= 9)
        {
            CurrentItem.count = 0;
        }
        else
        {
            CurrentItem.count++;
        }

        MessageWindow.RefleshPassword();
        AudioManager.PlayDecideSE();
    }

    public override void InputDown()
    {
        base.InputDown();
        if (CurrentItem.count <= 0)
        {
            CurrentItem.count = 9;
        }
        else
        {
            CurrentItem.count--;
        }

        MessageWindow.RefleshPassword();
        AudioManager.PlayDecideSE();
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        MessageWindow.RefleshPassword();
    }
}
