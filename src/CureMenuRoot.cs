/// <summary>
/// Menu root that holds a Temple reference; cancel goes straight back to the top menu.
/// </summary>
public class CureMenuRoot : MenuRoot {
    public Temple Temple;

    public override void InputCancel() {
        MenuParent.ReturnTopMenu();
    }
}
