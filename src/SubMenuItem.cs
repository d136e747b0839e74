/*
 * Shows one party slot in the sub-menu: its battle status, character image, and race and class
 * skill names. InitStatus binds the item to a party index and a manager, and refreshes the status
 * panel. It then calls UpdateStatus, which redraws the item. An empty party slot hides the whole
 * item instead.
 */
using UnityEngine;
using TMPro;

public class SubMenuItem : MonoBehaviour {
    public RPGSceneManager RPGSceneManager;
    public bool IsActive;

    [SerializeField] private BattleStatusItem statusItem;
    [SerializeField] private Player player;
    [SerializeField] private TextMeshProUGUI raceSkillText;
    [SerializeField] private TextMeshProUGUI classSkillText;

    int partyNum;

    private BattleParameterBase BattleParameter => RPGSceneManager.BattleManager.Party[partyNum].BattleParameter;
    public PlayerImages PlayerImages => RPGSceneManager.BattleManager.Party[partyNum].PlayerImages;
    public BattlePlayer BattlePlayer => RPGSceneManager.BattleManager.Party[partyNum];

    public void InitStatus(int num, RPGSceneManager manager = null) {
        // An already assigned manager is kept, so passing null relies on one being set beforehand.
        if (manager != null && RPGSceneManager == null) {
            RPGSceneManager = manager;
        }

        partyNum = num;

        // ResetParameter runs only on binding; later refreshes use UpdateParameter.
        if (RPGSceneManager.BattleManager.Party[partyNum] != null) {
            statusItem.ResetParameter(RPGSceneManager.BattleManager.Party[partyNum]);
        }

        UpdateStatus();
    }

    public void UpdateStatus() {
        // Each refresh shows or hides the item again, so a slot that fills or empties updates
        // without rebinding.
        if (RPGSceneManager.BattleManager.Party[partyNum] == null) {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        statusItem.UpdateParameter(RPGSceneManager.BattleManager.Party[partyNum]);
        player.SetImage(PlayerImages);

        raceSkillText.text = BattleParameter.RaceCommand.CommandName;
        classSkillText.text = BattleParameter.ClassCommand.CommandName;
        // Both skill labels are hidden together for these two conditions and shown again for any
        // other.
        if (BattleParameter.Condition is Condition.せきか or Condition.し)
        {
            raceSkillText.gameObject.SetActive(false);
            classSkillText.gameObject.SetActive(false);
        }
        else
        {
            raceSkillText.gameObject.SetActive(true);
            classSkillText.gameObject.SetActive(true);
        }
    }

    private void Start() {
    }

    private void Update() {
    }
}
