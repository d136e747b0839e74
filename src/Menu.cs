using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu controller: keeps a stack of MenuRoots, the top one being current, and routes the
/// player's input to it once per frame while the menu is open.
/// </summary>
public class Menu : MonoBehaviour
{
    /// <summary>
    /// Root pushed first on every Open.
    /// </summary>
    public MenuRoot FirstMenuRoot;

    [SerializeField]
    private RPGSceneManager rpgSceneManager;

    /// <summary>
    /// Taken from the serialized field, or else looked up once by the scene object name "RPGScene".
    /// </summary>
    public RPGSceneManager RPGSceneManager
    {
        get
        {
            if (rpgSceneManager == null)
            {
                GameObject rpgScene = GameObject.Find("RPGScene");
                if (rpgScene != null)
                {
                    rpgSceneManager = rpgScene.GetComponent<RPGSceneManager>();
                }
            }
            return rpgSceneManager;
        }
    }

    protected Stack<MenuRoot> _menuRootStack = new Stack<MenuRoot>();

    /// <summary>
    /// Frames the vertical, horizontal and L/R keys have been held; 0 means not held, so a hook
    /// that acts only on 0 acts once per press. Subclasses may add to them to block repeats.
    /// </summary>
    protected int countH = 0;
    protected int countV = 0;
    protected int countS = 0;

    /// <summary>
    /// Frames between two cursor steps while a key is held, read from GameManager.CursorSpeedFrame.
    /// </summary>
    private int cursorSpeedFrame = 1;

    /// <summary>
    /// Counts the Opens, so an input loop left over from an earlier opening ends.
    /// </summary>
    private int openCount = 0;

    private const float DirectionThreshold = 0.5f;

    /// <summary>
    /// While false the menu stays open but reads no input.
    /// </summary>
    public bool IsEnableInput { get; set; } = true;

    public bool IsOpen { get; private set; }

    /// <summary>
    /// True while the cursor moves because up or down is held rather than freshly pressed.
    /// </summary>
    public bool IsLongTap { get; private set; }

    public MenuRoot CurrentMenuObj
    {
        get
        {
            if (_menuRootStack.Count == 0)
            {
                return null;
            }
            return _menuRootStack.Peek();
        }
    }

    /// <summary>
    /// Points every MenuRoot below this object at this menu, and the scene manager at them where
    /// the scene left it empty. Roots elsewhere get their parent when they are pushed.
    /// </summary>
    protected virtual void Awake()
    {
        foreach (MenuRoot menuRoot in GetComponentsInChildren<MenuRoot>(true))
        {
            SetupMenuRoot(menuRoot);
        }
    }

    private void SetupMenuRoot(MenuRoot menuRoot)
    {
        menuRoot.MenuParent = this;
        if (menuRoot.RPGSceneManager == null)
        {
            menuRoot.RPGSceneManager = RPGSceneManager;
        }
    }

    /// <summary>
    /// Re-reads the cursor speed from GameManager.
    /// </summary>
    public void SetParameter()
    {
        cursorSpeedFrame = Mathf.Max(1, GameManager.CursorSpeedFrame);
    }

    /// <summary>
    /// Opens at FirstMenuRoot and returns at once; input is read from the next frame on.
    /// </summary>
    public virtual void Open()
    {
        gameObject.SetActive(true);
        SetParameter();
        CloseRoots();
        ResetKeys();
        IsOpen = true;
        NextMenuRoot(null, FirstMenuRoot);

        openCount++;
        StartCoroutine(InputLoopCo(openCount));
    }

    /// <summary>
    /// Opens the menu and returns once it has closed.
    /// </summary>
    public virtual IEnumerator OpenMenuCo()
    {
        Open();
        while (IsOpen)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Closes every root on the stack and deactivates the menu object, which also stops its
    /// coroutines.
    /// </summary>
    public void Close()
    {
        CloseRoots();
        IsOpen = false;
        ResetKeys();
        gameObject.SetActive(false);
    }

    private void CloseRoots()
    {
        while (_menuRootStack.Count > 0)
        {
            _menuRootStack.Pop().Close();
        }
    }

    private void ResetKeys()
    {
        countH = 0;
        countV = 0;
        countS = 0;
        IsLongTap = false;
    }

    private IEnumerator InputLoopCo(int open)
    {
        while (true)
        {
            // The wait comes first, so the press that opened the menu is not read again.
            yield return null;
            if (!IsOpen || open != openCount)
            {
                yield break;
            }
            if (!IsEnableInput || !PlayerInputManager.IsInputEnable || _menuRootStack.Count == 0)
            {
                ResetKeys();
                continue;
            }
            yield return InputCo(_menuRootStack.Peek());
        }
    }

    /// <summary>
    /// One frame of input for the current root, at most one action: decide, cancel, menu, look,
    /// L/R, up/down, left/right in that order.
    /// </summary>
    private IEnumerator InputCo(MenuRoot current)
    {
        Vector2 direction = PlayerInputManager.InputKeyDirection;
        bool vertical = Mathf.Abs(direction.y) > DirectionThreshold && Mathf.Abs(direction.y) >= Mathf.Abs(direction.x);
        bool horizontal = !vertical && Mathf.Abs(direction.x) > DirectionThreshold;
        bool keyL = PlayerInputManager.LeftIsPressed;
        bool keyR = PlayerInputManager.RightIsPressed;

        if (PlayerInputManager.DecideTriggered)
        {
            yield return InputEnter(current);
        }
        else if (PlayerInputManager.CancelTriggered)
        {
            yield return InputCancel(current);
        }
        else if (PlayerInputManager.DecideIsPressed)
        {
            // A held key reaches InputEnter too; the base acts only on a fresh press, BattleWindow
            // uses it to auto-advance.
            yield return InputEnter(current);
        }
        else if (PlayerInputManager.MenuTriggered)
        {
            current.InputMenu();
        }
        else if (PlayerInputManager.LookTriggered)
        {
            current.InputLook();
        }
        else if (keyL)
        {
            yield return InputLKey(current);
        }
        else if (keyR)
        {
            yield return InputRKey(current);
        }
        else if (vertical)
        {
            InputVertical(current, direction.y > 0);
        }
        else if (horizontal)
        {
            if (direction.x > 0)
            {
                yield return InputRight(current);
            }
            else
            {
                yield return InputLeft(current);
            }
        }

        // A counter goes back to 0 only once its keys are released. The L/R keys share countH
        // with left/right, as MainMenu gates them with it.
        if (!vertical)
        {
            countV = 0;
            IsLongTap = false;
        }
        if (!horizontal && !keyL && !keyR)
        {
            countH = 0;
        }
        if (!keyL && !keyR)
        {
            countS = 0;
        }
    }

    /// <summary>
    /// True on the first frame of a press and then once every cursorSpeedFrame frames.
    /// </summary>
    private bool IsRepeatStep(int count)
    {
        return count == 0 || count % cursorSpeedFrame == 0;
    }

    private void InputVertical(MenuRoot current, bool up)
    {
        if (IsRepeatStep(countV))
        {
            IsLongTap = countV != 0;
            MoveRow(current, up);
            if (up)
            {
                current.InputUp();
            }
            else
            {
                current.InputDown();
            }
        }
        countV++;
    }

    /// <summary>
    /// Moves the cursor one row. Past the first or last row a fresh press wraps the cursor to the
    /// other end, keeping its column, and then asks the root to scroll one row, which scrolls the
    /// list (putting the cursor back on the edge row) or wraps it. A held key does not wrap.
    /// </summary>
    private void MoveRow(MenuRoot current, bool up)
    {
        int count = current.ActiveItemCount;
        if (count <= 0)
        {
            return;
        }
        int column = Mathf.Max(1, current.column);
        int index = current.Index;
        int row = index / column;
        int lastRow = (count - 1) / column;
        if (up)
        {
            if (row > 0)
            {
                current.Index = index - column;
                return;
            }
            if (!IsLongTap)
            {
                // The setter clamps a column missing from a short last row.
                current.Index = lastRow * column + index % column;
            }
            current.Scroll = current.Scroll - 1;
        }
        else
        {
            if (row < lastRow)
            {
                current.Index = index + column;
                return;
            }
            if (!IsLongTap)
            {
                current.Index = index % column;
            }
            current.Scroll = current.Scroll + 1;
        }
    }

    /// <summary>
    /// Moves the cursor one column within its row, wrapping at the row ends. Single-column roots
    /// do not move.
    /// </summary>
    private void MoveColumn(MenuRoot current, int step)
    {
        int column = current.column;
        int count = current.ActiveItemCount;
        if (column <= 1 || count <= 0)
        {
            return;
        }
        int index = current.Index;
        int rowStart = index / column * column;
        int rowEnd = Mathf.Min(rowStart + column, count) - 1;
        int next = index + step;
        if (next > rowEnd)
        {
            next = rowStart;
        }
        else if (next < rowStart)
        {
            next = rowEnd;
        }
        current.Index = next;
    }

    protected virtual IEnumerator InputRight(MenuRoot current)
    {
        if (IsRepeatStep(countH))
        {
            MoveColumn(current, 1);
            current.InputRight();
        }
        countH++;
        yield break;
    }

    protected virtual IEnumerator InputLeft(MenuRoot current)
    {
        if (IsRepeatStep(countH))
        {
            MoveColumn(current, -1);
            current.InputLeft();
        }
        countH++;
        yield break;
    }

    protected virtual IEnumerator InputLKey(MenuRoot current)
    {
        if (IsRepeatStep(countS))
        {
            current.InputL();
        }
        countS++;
        yield break;
    }

    protected virtual IEnumerator InputRKey(MenuRoot current)
    {
        if (IsRepeatStep(countS))
        {
            current.InputR();
        }
        countS++;
        yield break;
    }

    /// <summary>
    /// Decides on a fresh press, or always when forced (a simulated press). A key held on from an
    /// earlier press does nothing here, and neither does one carried over into a new menu.
    /// </summary>
    protected virtual IEnumerator InputEnter(MenuRoot current, bool isForce = false)
    {
        if (isForce || PlayerInputManager.DecideTriggered || !PlayerInputManager.DecideIsPressed)
        {
            yield return Decide(current);
        }
    }

    /// <summary>
    /// Lets the root handle the item first (DecideItem may change the item's kind or target),
    /// then acts on the item's kind, then runs the root's InputDecideCo (not for a back item).
    /// The step to the next root happens before the first frame wait, so a simulated press takes
    /// effect at once.
    /// </summary>
    protected IEnumerator Decide(MenuRoot current)
    {
        if (current == null || current.ActiveItemCount == 0)
        {
            yield break;
        }
        current.DecideItem();
        MenuItem item = current.CurrentItem;
        switch (item.CurrentKind)
        {
            case MenuItem.Kind.NextMenu:
                yield return DecideNext(current);
                break;
            case MenuItem.Kind.BackMenu:
                if (_menuRootStack.Count > 1)
                {
                    AudioManager.PlayCancelSE();
                }
                Cancel(current);
                yield break;
            case MenuItem.Kind.Event:
                item.Callbacks?.Invoke();
                break;
            case MenuItem.Kind.EventAndNext:
                item.Callbacks?.Invoke();
                // Steps on only if the event left this root current and the menu open.
                if (IsOpen && CurrentMenuObj == current)
                {
                    yield return DecideNext(current);
                }
                break;
        }
        yield return current.InputDecideCo();
    }

    /// <summary>
    /// Steps into the current item's MoveTargetObj, with the decide sound; an item without a
    /// target does nothing here.
    /// </summary>
    protected virtual IEnumerator DecideNext(MenuRoot current)
    {
        MenuRoot next = current.CurrentItem.MoveTargetObj;
        if (next != null)
        {
            DecideSE();
            NextMenuRoot(current, next);
        }
        yield break;
    }

    /// <summary>
    /// Pushes next over current: current stays shown but dims, next becomes active and current.
    /// </summary>
    public void NextMenuRoot(MenuRoot current, MenuRoot next)
    {
        if (next == null)
        {
            return;
        }
        if (current != null)
        {
            current.StartAnime("InActive");
        }
        SetupMenuRoot(next);
        next.IsActive = true;
        _menuRootStack.Push(next);
        if (current != null)
        {
            current.ColorOff();
        }
        ChangeMenuItem(next);
    }

    /// <summary>
    /// Called whenever a root becomes current (opened, pushed, or returned to) or must be redrawn.
    /// </summary>
    protected virtual void ChangeMenuItem(MenuRoot menuRoot)
    {
        menuRoot.StartAnime("Active");
        menuRoot.ChangeMenuRoot();
    }

    /// <summary>
    /// Plays the cancel sound unless this cancel closes the menu (the opener plays it then), and
    /// leaves the rest to the root: MenuRoot.InputCancel goes back one root by default.
    /// </summary>
    protected virtual IEnumerator InputCancel(MenuRoot current)
    {
        if (_menuRootStack.Count > 1)
        {
            AudioManager.PlayCancelSE();
        }
        current.InputCancel();
        yield break;
    }

    /// <summary>
    /// Pops the current root and returns to the one below; popping the last root closes the menu.
    /// </summary>
    protected virtual void Cancel(MenuRoot current)
    {
        if (_menuRootStack.Count == 0)
        {
            return;
        }
        current.Close();
        _menuRootStack.Pop();
        if (_menuRootStack.Count > 0)
        {
            ChangeMenuItem(_menuRootStack.Peek());
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Goes back one root, silently.
    /// </summary>
    public void CancelForce()
    {
        if (_menuRootStack.Count > 0)
        {
            Cancel(_menuRootStack.Peek());
        }
    }

    /// <summary>
    /// Goes back num roots, silently.
    /// </summary>
    public void CancelMulti(int num)
    {
        for (int i = 0; i < num && _menuRootStack.Count > 0; i++)
        {
            Cancel(_menuRootStack.Peek());
        }
    }

    /// <summary>
    /// Closes every root above FirstMenuRoot's level, then makes the bottom root current again.
    /// </summary>
    public void ReturnTopMenu()
    {
        while (_menuRootStack.Count > 1)
        {
            _menuRootStack.Pop().Close();
        }
        if (_menuRootStack.Count > 0)
        {
            ChangeMenuItem(_menuRootStack.Peek());
        }
    }

    /// <summary>
    /// Acts as if cancel were pressed on the current root; runs at once.
    /// </summary>
    public void InputCancelKey()
    {
        if (_menuRootStack.Count > 0)
        {
            StartCoroutine(InputCancel(_menuRootStack.Peek()));
        }
    }

    /// <summary>
    /// Acts as if decide were pressed on the current root; the step to the next root happens
    /// before this returns.
    /// </summary>
    public void InputDecideKey()
    {
        if (_menuRootStack.Count > 0)
        {
            StartCoroutine(InputEnter(_menuRootStack.Peek(), true));
        }
    }

    protected void DecideSE()
    {
        AudioManager.PlayDecideSE();
    }
}
