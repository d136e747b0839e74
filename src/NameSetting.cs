/*
 * Runs name entry as a coroutine. Open seeds both input components with the default name and opens
 * the menu. It then waits until the entry UI reports a confirmed name or the menu object goes
 * inactive, closes the menu, and leaves the result in InputName for the caller to read once the
 * coroutine ends.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class NameSetting : MonoBehaviour
{
    [SerializeField]
    private Menu Menu;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private TextInputMenuRoot textInputMenuRoot;
    [SerializeField]
    private NameInputUI nameInputUI;
    public TextMeshKeyIcon TextMeshKeyIcon;
    public string InputName { get; set; }

    /// <summary>
    /// 名前入力用インターフェースを開く処理
    /// </summary>
    /// <param name="defaultName">入力欄でデフォルト表示する名前</param>
    public IEnumerator Open(PlayerImages playerImages = null, string defaultName = "")
    {
        TextMeshKeyIcon.text = Localize.Get("NAME_INPUT4", Local.OTHER);
        if (playerImages != null)
        {
            spriteRenderer.sprite = playerImages.Battle;
        }

        nameInputUI.CharaName = defaultName;
        textInputMenuRoot.DefaultName = defaultName;

        // Cleared before opening so that a confirmation left over from an earlier use does not end
        // the wait at once.
        nameInputUI.IsEnableNext = false;
        Menu.Open();
        if (!nameInputUI.IsDirectInput)
        {
            // Unless direct input is active, the menu steps straight into the submenu that the
            // current item targets.
            Menu.NextMenuRoot(Menu.CurrentMenuObj, Menu.CurrentMenuObj.CurrentItem.MoveTargetObj);
        }
        // The flag is checked only after each one-frame wait, so the wait always lasts at least
        // one frame.
        while (Menu.gameObject.activeInHierarchy)
        {
            yield return null;
            if (nameInputUI.IsEnableNext)
            {
                break;
            }
        }
        AudioManager.PlayDecideSE();
        Menu.Close();

        // Read in both exit cases, so a menu closed some other way still yields whatever name was
        // in the UI.
        InputName = nameInputUI.CharaName;
    }



    // Start is called before the first frame update
    void Start()
    {
        Menu.FirstMenuRoot = nameInputUI.MenuRootFirst;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
