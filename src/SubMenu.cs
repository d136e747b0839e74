/*
 * Drives the party sub-menu, where a cursor moves over the cursorPos slots and skips any slot
 * whose object is inactive in the hierarchy. There are two slots per party member. Each member is
 * drawn by a SubMenuItem, and the highlighted slot decides whose images the Player shows.
 * ResetSubMenu re-initialises every item, the map heading and trap visuals, while UpdateSubMenu
 * only refreshes status. Both then put the index back through the Index setter, so it lands on an
 * active slot, and reposition the cursor.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class SubMenu : MonoBehaviour {
    [SerializeField] private RPGSceneManager RPGSceneManager;
    [SerializeField] private SubMenuItem[] subMenuItems;
    [SerializeField] private TextMeshKeyIcon textMesh;
    [SerializeField] private TextMeshKeyIcon textMeshCusor;
    [SerializeField] private GameObject[] cursorPos;
    [SerializeField] private GameObject cursor;
    [SerializeField] private AudioClip cursorMoveSE;
    [SerializeField] private TextMeshProUGUI mapName;

    private int _index = 0;
    public BattlePlayer BattlePlayer => RPGSceneManager.BattleManager.Party[Index / 2];
    public int PartyNum => Index / 2;
    /// <summary>
    /// Even slots are the race skill and odd slots are not; e.g. index 5 is party slot 5/2 = 2, and
    /// since 5 % 2 = 1 it is not the race skill.
    /// </summary>
    public bool IsSelectedRaceSkill => Index % 2 == 0;

    private int Index {
        get {
            return _index;
        }

        set {
            // When IsZenmetsu is set the value is stored without any search, and SetCursorPos
            // hides the cursor in that case.
            if (RPGSceneManager.BattleManager.IsZenmetsu) {
                _index = value;
                return;
            }
            var safe = value;
            // The direction is taken from the old index, so skipping keeps going the way the
            // cursor moved; an unchanged value counts as up.
            var isUp = value >= _index;
            // Wraps at both ends and steps until it finds an active slot; e.g. with 6 slots,
            // moving down from 0 wraps to 5, then steps 4, 3 and so on past inactive slots.
            while (true) {
                if (safe < 0) {
                    safe = cursorPos.Length - 1;
                }
                else if (safe >= cursorPos.Length) {
                    safe = 0;
                }
                if (cursorPos[safe].activeInHierarchy) {
                    break;
                }
                if (isUp) {
                    safe++;
                }
                else {
                    safe--;
                }
            }
            _index = safe;
        }
    }

    private void SetCursorPos() {
        cursor.gameObject.SetActive(!RPGSceneManager.BattleManager.IsZenmetsu);
        cursor.transform.position = new Vector3(cursor.transform.position.x, cursorPos[Index].transform.position.y, cursor.transform.position.z);
        RPGSceneManager.Player.SetImage(subMenuItems[Index / 2].PlayerImages);
    }

    public BattlePlayer TopCharacter => subMenuItems[Index / 2].BattlePlayer;

    /// <summary>
    /// Plays the move sound and steps Index, then glides the cursor one third of the gap each frame
    /// and finally snaps it with SetCursorPos.
    /// </summary>
    public IEnumerator CurorMove(bool isUp) {
        AudioManager.PlaySE(cursorMoveSE);
        if (isUp) {
            Index++;
        }
        else {
            Index--;
        }
        var target = cursorPos[Index].transform.position.y;
        var delta = (target - cursor.transform.position.y) / 3;
        do {
            cursor.transform.position += Vector3.up * delta;
            yield return null;
        } while (!(Mathf.Abs(target - cursor.transform.position.y) <= Mathf.Abs(delta)));
        SetCursorPos();
    }

    public void InitSubMenu() {
        ResetSubMenu();

        // Assigning the index to itself runs the setter, which moves a stale index onto an active
        // slot.
        Index = _index;
        SetCursorPos();
    }

    public void ResetSubMenu() {
        textMesh.text = textMesh.text;
        textMeshCusor.text = textMeshCusor.text;
        for (var i = 0; i < subMenuItems.Length; i++) {
            subMenuItems[i].InitStatus(i, RPGSceneManager);
        }

        Index = Index;
        SetCursorPos();
        // The heading joins the map and floor names with a full-width space.
        mapName.text = RPGSceneManager.MapManager.MapName + "　" + RPGSceneManager.MapManager.FloorName;

        RPGSceneManager.MapManager.UpdateTrapVisual(RPGSceneManager.ActiveMap);
    }

    public void UpdateSubMenu() {
        for (var i = 0; i < subMenuItems.Length; i++) {
            subMenuItems[i].UpdateStatus();
        }

        Index = Index;
        SetCursorPos();
    }

    private void Start() {
    }

    private void Update() {
    }
}
