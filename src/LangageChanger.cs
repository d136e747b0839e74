/*
 * Lets the player preview a language and then commit it. SelectLocalize only stores the pick and
 * updates the prompt, while SetLocalize applies and saves the stored pick and then reloads the
 * title scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 多言語対応の言語切り替えの処理
/// </summary>
public class LangageChanger : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProUGUI textTite;
    [SerializeField]
    private MenuItem[] menuItems;
    public Local LocalTemp { get; set; }


    public void SelectLocalize(int index)
    {
        AudioManager.PlayDecideSE();
        LocalTemp = (Local)index;

        textTite.text = Localize.Get("LOADMENU_MESSAGE8", Local.OTHER);
        // A pick other than the current language adds the same prompt, in that language, on a
        // second line.
        if (LocalTemp != Localize.Local)
        {
            textTite.text += "\r\n" + Localize.Get("LOADMENU_MESSAGE8", LocalTemp);
        }
    }

    public void SetLocalize()
    {
        Localize.SetLocalize(LocalTemp);
        Localize.SaveLocalizeData();
        SceneManager.LoadScene("Title");
    }




}
