/*
 * Town menu whose cancel only waits one frame; SetErrorMessage writes its text into the first item
 * of the error message root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class TownMenu : Menu {
    public MenuRoot ErrorMessage;

    public void SetErrorMessage(string msg) {
        ErrorMessage.MenuItems[0].Text = msg;
    }

    protected override IEnumerator InputCancel(MenuRoot current) {
        yield return null;
    }
}
