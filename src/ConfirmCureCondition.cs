/// <summary>
/// On entry, Temple.ConfirmCure prices the cure for the target and shows the price; cancel goes
/// back to the top menu.
/// </summary>
public class ConfirmCureCondition : MenuRoot {
    public Temple Temple;

    public override void ChangeMenuRoot() {
        base.ChangeMenuRoot();
        Temple.ConfirmCure();
    }

    public override void InputCancel() {
        MenuParent.ReturnTopMenu();
    }
}
