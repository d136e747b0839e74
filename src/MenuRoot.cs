/*
 * Base for one cursor-driven menu panel: it gathers its MenuItem children once, and keeps a
 * selected index and a scroll row counted over shown items only. It colors and flags the selected
 * item. Activating or closing the panel toggles its object, linked objects and entry animation,
 * and with preview on it also switches sibling panels under the same parent. Subclasses supply
 * MaxScroll, the input handlers and Reflesh, which runs on every enable. Setting Index or Scroll,
 * even to its current value, re-runs clamping, marking and scroll-bar sync.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MenuRoot : MonoBehaviour
{
    /// <summary>
    /// 列数
    /// </summary>
    public int column = 1;

    public RPGSceneManager RPGSceneManager;

    /// <summary>
    /// 非アクティブにする置くか
    /// </summary>
    public bool setInactive = true;

    [SerializeField]
    protected string colorSelect = "<color=#F3BF3F>";
    [SerializeField]
    protected string colorDefault = "<color=#FFFFFF>";

    [SerializeField]
    protected List<GameObject> activeTogather = new List<GameObject>();

    public Menu MenuParent;

    private bool _isActive;
    public bool IsActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            _isActive = value;
            // Without rememberCursor, each toggle returns the cursor to the first item and the top
            // row, and deactivation also clears every selection flag.
            if (!rememberCursor)
            {
                ResetIndex();
            }
            UpdateMenuItemSelecting(!value && !rememberCursor);
            // With setInactive off, the object stays enabled while the menu is inactive.
            gameObject.SetActive(value || !setInactive);
            ActiveTogather(value);

            if (value)
            {
                StartAnime("Active");
                OnIsActive();
            }
            else
            {
                ColorOff();
                OnIsDeactive();
            }
        }
    }

    /// <summary>
    /// プレビューをするか
    /// </summary>
    public bool preview = false;

    public bool rememberCursor = false;

    protected virtual void ResetIndex()
    {
        scroll = 0;
        _index = 0;
    }

    protected virtual void OnIsActive()
    {

    }

    protected virtual void OnIsDeactive()
    {

    }

    public virtual void DecideItem()
    {
    }

    public virtual void ChangeMenuRoot()
    {
        ActiveTogather(true);
        // Assigning Index to itself re-clamps it and recolors the selected item.
        Index = Index;
        ScrollBarUpdate();
    }

    public void ScrollBarUpdate()
    {
        if (scrollBar != null)
        {
            // The bar gets the total row count: for 7 shown items in 3 columns, (7 - 1) / 3 + 1 =
            // 3 rows.
            scrollBar.Open(MaxScroll, (ActiveItemCount - 1) / column + 1);
            Scroll = Scroll;
        }
    }

    protected int scroll = 0;

    public void ActiveTogather(bool active)
    {
        foreach (var i in activeTogather) i.SetActive(active);
    }

    public virtual int Scroll
    {
        get
        {
            return scroll;
        }
        set
        {
            ScrollSet(value);
        }
    }

    protected virtual void ScrollSet(int value)
    {
        // MaxScroll is 0 unless a subclass overrides it, so a plain menu never scrolls.
        if (MaxScroll == 0)
        {
            scroll = 0;
            return;
        }
        int old = scroll;
        int next;
        // 上に行こうとしてるか
        bool overUp = value < 0;
        // 下に行こうとしてるか
        bool overDown = value > MaxScroll;
        next = Mathf.Clamp(value, 0, MaxScroll);
        // Moving up puts the cursor in the top row, same column. Moving down puts it in the last
        // row, same column, and the Index setter clamps it: 7 items, 3 columns and Index 1 give 6
        // / 3 * 3 + 1 = 7, clamped to 6.
        if (old > next)
        {
            scroll = next;
            Index = Index % column;
        }
        else if (old < next)
        {
            scroll = next;
            Index = (ActiveItemCount - 1) / column * column + Index % column;
        }
        else if (next == 0 && overUp)
        {
            // 最後の行か
            if (Index == (ActiveItemCount - 1 - Index) / column * column + Index)
            {
                // The test holds when fewer than column items follow Index: with 7 items and 3
                // columns, Index 4 to 6 pass and Index 3 fails. When it holds, pushing past the
                // top wraps scroll to the bottom.
                scroll = MaxScroll;
            }
            Index = Index;
        }
        else if (next == MaxScroll && overDown)
        {
            // 最初の行か
            if (Index == Index % column)
            {
                // An Index below column is in the first row, and pushing past the bottom from
                // there wraps scroll to the top.
                scroll = 0;
            }
            Index = Index;
        }
        if (scrollBar != null)
        {
            scrollBar.Scroll = scroll;
        }
    }

    protected virtual int MaxScroll
    {
        get
        {
            return 0;
        }
    }

    [SerializeField]
    protected ScrollBar scrollBar;

    public int _index;

    public virtual int Index
    {
        get
        {
            // Reading Index has side effects: it clamps the stored value to the shown items and
            // refreshes every IsSelecting flag.
            _index = Mathf.Clamp(_index, 0, ActiveItemCount - 1);
            UpdateMenuItemSelecting(false);
            return _index;
        }
        set
        {
            _index = value;
            MenuItem[] menuItems = MenuItems;
            // The clamp and the mark count active items only, as the getter and the decide do, so
            // a hidden row between shown ones is skipped.
            _index = Mathf.Clamp(_index, 0, ActiveItemCount - 1);
            // IndexSetting runs before the marking, so the preview switch and the animation reset
            // already see the new index.
            IndexSetting();
            // With no shown items this yields null, and every item gets the default color.
            MenuItem selected = menuItems.Where(_i => _i.gameObject.activeSelf).ElementAtOrDefault(_index);
            for (int i = 0; i < menuItems.Length; i++)
            {
                menuItems[i].IsSelecting = menuItems[i] == selected;
                if (menuItems[i] == selected)
                {
                    MenuItems[i].Color = colorSelect;
                }
                else
                {
                    MenuItems[i].Color = colorDefault;
                }
            }
        }
    }

    protected virtual void IndexSetting()
    {
        // Only a previewing, active menu whose current item names a target panel switches
        // siblings. The target, this menu and panels with setInactive off stay enabled, and the
        // rest are hidden and uncolored.
        if (CurrentItem.MoveTargetObj != null && preview && IsActive)
        {
            var others = transform.parent.gameObject.GetComponentsInChildren<MenuRoot>(true);
            foreach (var other in others)
            {
                other.gameObject.SetActive(other == CurrentItem.MoveTargetObj || other == this || !other.setInactive);
                other.ScrollBarUpdate();
                other.ColorOff();
            }
        }
        ResetAnime();
        UpdateMenuItemSelecting(false);
    }

    public void ColorOn()
    {
        for (int i = 0; i < MenuItems.Length; i++)
        {
            // _index counts shown items only, while this loop runs over the whole cached array,
            // hidden items included.
            if (i == _index)
            {
                MenuItems[i].Color = colorSelect;
            }
        }
    }

    public void ColorOff()
    {
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItems[i].Color = colorDefault;
        }
    }

    public void SetLayer(int id)
    {
        foreach (var i in MenuItems)
        {
            i.SetLayer(id);
        }
    }

    public MenuItem CurrentItem
    {
        get
        {
            return MenuItems[Index];
        }
    }

    private MenuItem[] _menuItems;

    public MenuItem[] MenuItems
    {
        get
        {
            // Items are found once, hidden ones included, and each gets Init on that first read.
            // Later reads return the cache.
            if (_menuItems == null)
            {
                _menuItems = GetComponentsInChildren<MenuItem>(true);
                foreach (MenuItem _i in _menuItems)
                {
                    _i.Init();
                }
            }
            return _menuItems;
        }
    }

    public void RefreshMenuItems(MenuItem[] menuItems)
    {
        // The replacement array is cached as given, and its items are not passed through Init
        // here.
        _menuItems = menuItems;
    }

    public int ActiveItemCount
    {
        get
        {
            return MenuItems.Count(_i => _i.gameObject.activeSelf);
        }
    }

    protected virtual void UpdateMenuItemSelecting(bool allDeactive)
    {
        // Without the includeInactive flag, only items active in the hierarchy are listed, so i
        // counts shown items the same way _index does.
        MenuItem[] menuItems = GetComponentsInChildren<MenuItem>();
        for (int i = 0; i < menuItems.Length; i++)
        {
            menuItems[i].IsSelecting = (!allDeactive && i == _index);
        }
    }

    public virtual void Close()
    {
        if (preview)
        {
            IsActive = false;
            // Only sibling panels that are still enabled are found and disabled, this one
            // included.
            var others = transform.parent.gameObject.GetComponentsInChildren<MenuRoot>();
            foreach (var other in others)
            {
                other.gameObject.SetActive(false);
            }
        }
        else
        {
            IsActive = false;
        }
    }

    // Use this for initialization
    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {

    }

    /// <summary>
    /// 各メニュー要素にアニメ発動
    /// </summary>
    /// <param name="anime"></param>
    public void StartAnime(string anime)
    {
        MenuItem[] menuItem = GetComponentsInChildren<MenuItem>(true);
        for (int i = 0; i < menuItem.Length; i++)
        {
            // Items not active in the hierarchy are skipped and get no animation.
            if (menuItem[i].gameObject.activeInHierarchy) menuItem[i].Anime(anime);
        }
    }
    protected void ResetAnime()
    {
        MenuItem[] menuItem = GetComponentsInChildren<MenuItem>(true);
        for (int i = 0; i < menuItem.Length; i++)
        {
            if (menuItem[i].gameObject.activeInHierarchy) menuItem[i].ResetAnime();
        }
    }

    protected virtual void OnEnable()
    {

        // Reflesh runs on every enable, so subclasses can rebuild their contents each time the
        // panel is shown.
        Reflesh();
    }

    public void CancelMenuRoot()
    {
        MenuParent.InputCancelKey();
    }

    public virtual void Reflesh()
    {

    }

    public virtual void InputUp()
    {

    }
    public virtual void InputDown()
    {

    }
    public virtual void InputRight()
    {
    }
    public virtual void InputLeft()
    {
    }
    public virtual void InputR()
    {
    }
    public virtual void InputL()
    {
    }
    public virtual void InputMenu()
    {

    }
    public virtual void InputLook()
    {

    }

    public virtual void InputCancel()
    {
        MenuParent.CancelForce();
    }

    public virtual IEnumerator InputDecideCo()
    {
        // The base decide coroutine only waits one frame.
        yield return null;
    }
}
