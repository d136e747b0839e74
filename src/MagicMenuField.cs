/*
 * Shows the portrait, status text and level of the party member currently chosen in MainMenu. It
 * refreshes on enable and whenever MainMenu.UpdateParameters calls Reflesh.
 */
using UnityEngine;
using TMPro;

public class MagicMenuField : MonoBehaviour
{
    [SerializeField]
    private RPGSceneManager RPGSceneManager;
    [SerializeField]
    private BattlePlayerImage battlePlayerImage;
    [SerializeField]
    private TextMeshProUGUI Lv;
    [SerializeField]
    private CharacterMenu characterMenu;

    private int Party
    {
        get
        {
            return RPGSceneManager.MainMenu.Party;
        }
    }

    void OnEnable()
    {
        Reflesh();
    }

    public void Reflesh()
    {
        // An empty party slot leaves the previous member's display as it was.
        if (RPGSceneManager.BattleManager.Party[Party] == null)
        {
            return;
        }
        battlePlayerImage.SetImages(RPGSceneManager.BattleManager.Party[Party].PlayerImages);
        characterMenu.UpdateText(RPGSceneManager.BattleManager.Party[Party]);
        Lv.text = RPGSceneManager.BattleManager.Party[Party].BattleParameter.Level.ToString();
    }
}
