/*
 * Shows dialogue in a message box that grows open, waits, and shrinks closed, one localized entry
 * at a time. Each ShowMessage variant starts the bobbing next-page arrow and opens the box for
 * every entry. It then waits for decide or cancel, or on the last entry opens a sub-menu: yes/no,
 * an elevator floor list, or a four-digit password. The sub-menus report through ChooseYes,
 * ChooseNo and ChooseFloorNum, which store the answer in fields. IsYes, FloorNum and Password read
 * those fields, so callers should read them only after yielding on the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MessageWindow : MonoBehaviour
{
    enum SeType
    {
        Normal,
        YesNo,
    }

    /// <summary>
    /// Chooses which clip MessageSE returns; ShowMessageSE2 sets it to YesNo for one message and
    /// then restores it.
    /// </summary>
    SeType seType = SeType.Normal;

    [SerializeField]
    RPGSceneManager RPGSceneManager = null;

    [SerializeField]
    TextMeshKeyIcon Text = null;
    [SerializeField]
    RectTransform rectTransform = null;
    [SerializeField]
    AudioClip messageSE;
    [SerializeField]
    RectTransform nextIcon = null;

    [SerializeField]
    Menu menuYesNo = null;
    bool isYes = false;
    [SerializeField]
    AudioClip yesNoSE = null;

    AudioClip MessageSE
    {
        get
        {
            switch (seType)
            {
                case SeType.Normal:
                    return messageSE;
                case SeType.YesNo:
                    return yesNoSE;
            }

            // Any value the switch doesn't cover falls back to messageSE.
            return messageSE;
        }
    }

    [SerializeField]
    Menu menuElevator = null;
    /// <summary>
    /// Reset to 0 each time the elevator menu opens, so it stays 0 if that menu closes without
    /// ChooseFloorNum.
    /// </summary>
    int floorNum = 0;

    [SerializeField]
    Menu menuPassword = null;
    int password = 0;

    public bool IsYes
    {
        get
        {
            return isYes;
        }
    }

    public int FloorNum
    {
        get
        {
            return floorNum;
        }
    }

    public int Password
    {
        get
        {
            // Rebuilt from the password menu's digit items on every read.
            RefleshPassword();
            return password;
        }
    }

    private void Start()
    {
        Hide();
    }

    private void Hide()
    {
        Text.text = "";
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 0);
        nextIcon.gameObject.SetActive(false);
    }

    private IEnumerator HideCo()
    {
        // Shrinks in steps of 16, one per frame: 120, 104, … 8. The loop stops at -8, so Hide sets
        // the final 0.
        for (int height = 120; height >= 0; height -= 16)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
            yield return null;
        }

        Hide();
    }

    private IEnumerator IconMove()
    {
        nextIcon.anchoredPosition = new Vector2(0, -64f);

        // Runs until the caller stops it. Each cycle raises the arrow 2 units for half a second
        // and then lowers it again.
        while (true)
        {
            nextIcon.anchoredPosition -= Vector2.down * 2;
            yield return new WaitForSeconds(0.5f);
            nextIcon.anchoredPosition += Vector2.down * 2;
            yield return new WaitForSeconds(0.5f);
        }
    }

    public IEnumerator ShowMessageSE2(string text = "", List<string> textList = null)
    {
        // The yes/no clip plays only as this message's opening sound.
        seType = SeType.YesNo;
        yield return ShowMessage(text, textList,true);
        seType = SeType.Normal;
    }

    public IEnumerator ShowMessage(string text = "", List<string> textList = null, bool playSE = true, bool playSEAll = false)
    {
        if (playSE)
        {
            AudioManager.PlaySE(MessageSE);
        }
        
        Hide();
        // The enumerator is kept so that this same running instance can be stopped after the last
        // entry.
        var moveCo = IconMove();
        StartCoroutine(moveCo);

        List<string> tList;
        // A given list takes precedence over text; with no list, text becomes the only entry.
        if (textList != null)
        {
            tList = textList;
        }
        else
        {
            tList = new List<string>();
            tList.Add(text);
        }

        for (int a = 0; a < tList.Count; a++)
        {
            // With playSEAll, each entry after the first replays the sound. The first entry has
            // already played it above if playSE is set.
            if (playSEAll && a != 0)
            {
                AudioManager.PlaySE(MessageSE);
            }

            Text.text = Localize.Get(tList[a], Local.OTHER);
            // The arrow shows only while another entry follows.
            nextIcon.gameObject.SetActive(a != tList.Count - 1);
            // Opens the box from 0 to 120 in steps of 8, one per frame, which takes 16 frames.
            for (int height = 0; height <= 120; height += 8)
            {
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
                yield return null;
            }

            // First waits while menu input is off, then waits until decide or cancel is pressed.
            // The second loop also ends if input is turned off again.
            while (!PlayerInputManager.IsInputEnable)
            {
                yield return null;
            }
            while (PlayerInputManager.IsInputEnable && (!PlayerInputManager.DecideTriggered && !PlayerInputManager.CancelTriggered))
            {
                yield return null;
            }
            yield return HideCo();
        }

        StopCoroutine(moveCo);
    }

    public IEnumerator ShowMessageYesNo(string text = "", List<string> textList = null, bool playSE = true)
    {
        if (playSE)
        {
            AudioManager.PlaySE(MessageSE);
        }

        Hide();
        var moveCo = IconMove();
        StartCoroutine(moveCo);

        List<string> tList;
        if (textList != null)
        {
            tList = textList;
        }
        else
        {
            tList = new List<string>();
            tList.Add(text);
        }

        for (int a = 0; a < tList.Count; a++)
        {
            Text.text = Localize.Get(tList[a], Local.OTHER);
            nextIcon.gameObject.SetActive(a != tList.Count - 1);
            for (int height = 0; height <= 120; height += 8)
            {
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
                yield return null;
            }

            // Only the last entry opens the yes/no menu. isYes is cleared first, so it reads as no
            // unless ChooseYes is called.
            if (a == tList.Count - 1)
            {
                AudioManager.PlaySE(yesNoSE);
                isYes = false;
                yield return menuYesNo.OpenMenuCo();
            }
            else
            {
                while (!PlayerInputManager.IsInputEnable)
                {
                    yield return null;
                }
                while (PlayerInputManager.IsInputEnable && (!PlayerInputManager.DecideTriggered && !PlayerInputManager.CancelTriggered))
                {
                    yield return null;
                }
            }

            yield return HideCo();
        }

        StopCoroutine(moveCo);
    }

    /// <summary>
    /// Stores the answer that IsYes returns, then closes the yes/no menu opened on the last entry.
    /// </summary>
    public void ChooseYes()
    {
        isYes = true;
        menuYesNo.Close();
    }

    public void ChooseNo()
    {
        isYes = false;
        menuYesNo.Close();
    }

    public IEnumerator ShowMessageElevator(string text = "", List<string> textList = null, bool playSE = true)
    {
        if (playSE)
        {
            AudioManager.PlaySE(MessageSE);
        }

        Hide();
        var moveCo = IconMove();
        StartCoroutine(moveCo);

        List<string> tList;
        if (textList != null)
        {
            tList = textList;
        }
        else
        {
            tList = new List<string>();
            tList.Add(text);
        }

        for (int a = 0; a < tList.Count; a++)
        {
            Text.text = Localize.Get(tList[a], Local.OTHER);
            nextIcon.gameObject.SetActive(a != tList.Count - 1);
            for (int height = 0; height <= 120; height += 8)
            {
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
                yield return null;
            }

            if (a == tList.Count- 1)
            {
                AudioManager.PlaySE(yesNoSE);
                // Relabels the floor items before the elevator menu opens.
                SetFlootMenuRoot();
                floorNum = 0;
                yield return menuElevator.OpenMenuCo();
            }
            else
            {
                while (!PlayerInputManager.IsInputEnable)
                {
                    yield return null;
                }
                while (PlayerInputManager.IsInputEnable && (!PlayerInputManager.DecideTriggered && !PlayerInputManager.CancelTriggered))
                {
                    yield return null;
                }
            }

            yield return HideCo();
        }



        StopCoroutine(moveCo);
    }

    private void SetFlootMenuRoot()
    {
        // Numbers the items 1, 2, … but skips the current floor. For example, with Floor 3 and
        // four items, the counts become 1, 2, 4, 5. Each label is the count plus F in full-width
        // characters.
        for(int a = 0; a < menuElevator.FirstMenuRoot.MenuItems.Length; a++)
        {
            MenuItem menuItem = menuElevator.FirstMenuRoot.MenuItems[a];
            if(a + 1 < RPGSceneManager.MapManager.Floor)
            {
                menuItem.count = a + 1;
            }
            else
            {
                menuItem.count = a + 2;
            }

            menuItem.Text = StringWidthConverter.ConvertToFullWidth(menuItem.count.ToString() + "F");
        }
    }

    public void ChooseFloorNum()
    {
        // Reads the count that SetFlootMenuRoot put on the highlighted item, so FloorNum is a
        // floor number, not a list index.
        floorNum = menuElevator.FirstMenuRoot.CurrentItem.count;
        menuElevator.Close();
    }

    public IEnumerator ShowMessagePassword(string text = "", List<string> textList = null, bool playSE = true)
    {
        if (playSE)
        {
            AudioManager.PlaySE(MessageSE);
        }

        Hide();
        var moveCo = IconMove();
        StartCoroutine(moveCo);

        List<string> tList;
        if (textList != null)
        {
            tList = textList;
        }
        else
        {
            tList = new List<string>();
            tList.Add(text);
        }

        for (int a = 0; a < tList.Count; a++)
        {
            Text.text = Localize.Get(tList[a], Local.OTHER);
            nextIcon.gameObject.SetActive(a != tList.Count - 1);
            for (int height = 0; height <= 120; height += 8)
            {
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
                yield return null;
            }

            if (a == tList.Count - 1)
            {
                AudioManager.PlaySE(yesNoSE);
                // Password later reads the first four items of this menu.
                yield return menuPassword.OpenMenuCo();
            }
            else
            {
                while (!PlayerInputManager.IsInputEnable)
                {
                    yield return null;
                }
                while (PlayerInputManager.IsInputEnable && (!PlayerInputManager.DecideTriggered && !PlayerInputManager.CancelTriggered))
                {
                    yield return null;
                }
            }

            yield return HideCo();
        }

        StopCoroutine(moveCo);
    }

    public void RefleshPassword()
    {
        // Packs the first four counts as decimal digits, thousands first. For example, counts 1,
        // 0, 4, 7 give 1047.
        int a = 0;
        a += menuPassword.FirstMenuRoot.MenuItems[0].count * 1000;
        a += menuPassword.FirstMenuRoot.MenuItems[1].count * 100;
        a += menuPassword.FirstMenuRoot.MenuItems[2].count * 10;
        a += menuPassword.FirstMenuRoot.MenuItems[3].count;

        // Also rewrites each item's label to its count in full-width digits, so reading Password
        // refreshes the display.
        for(int b = 0; b < menuPassword.FirstMenuRoot.MenuItems.Length; b++)
        {
            menuPassword.FirstMenuRoot.MenuItems[b].Text = StringWidthConverter.ConvertToFullWidth(menuPassword.FirstMenuRoot.MenuItems[b].count.ToString());
        }

        password = a;
    }
}
