/*
 * Runs the item drop shown after a non-boss battle. ItemDropCo rolls whether anything drops at
 * all, opens the panel, and calls GetItem once, or twice when a party skill allows a double drop.
 * Each GetItem call fills one icon slot and appends one line to the shared itemText, giving either
 * an item or, as a fallback, the chosen enemy's gold. The coroutine then waits for decide or
 * cancel and hides the panel again; Start keeps it hidden until a drop succeeds.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// 戦闘後のアイテム取得
/// </summary>
public class BattleTreasureManager : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by the RPGSceneManager property below.
    /// </summary>
    private RPGSceneManager rpgSceneManager;
    [SerializeField]
    private TextMeshProUGUI itemText;
    [SerializeField]
    private SpriteRenderer itemIcon;
    [SerializeField]
    private SpriteRenderer itemIcon2;
    [SerializeField]
    private GameObject newIcon1;
    [SerializeField]
    private GameObject newIcon2;
    [SerializeField]
    private Sprite coin;
    [SerializeField]
    private AudioClip ItemGetSE;
    /// <summary>
    /// 管理者
    /// </summary>
    private RPGSceneManager RPGSceneManager
    {
        get
        {
            // The search runs only while the cache is null; if no object named RPGScene exists,
            // Find returns null and the GetComponent call throws.
            if (rpgSceneManager == null)
            {
                rpgSceneManager = GameObject.Find("RPGScene").GetComponent<RPGSceneManager>();
            }
            return rpgSceneManager;
        }
    }

    void Start()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// アイテムドロップ処理
    /// </summary>
    /// <param name="encounterEnemies">敵パーティー</param>
    /// <returns></returns>
    public IEnumerator ItemDropCo(EncounterEnemies encounterEnemies)
    {
        //ボス戦はスキップ
        if (encounterEnemies.Enemies[0].Data.EnemyType == EnemyType.ボス)
        {
            // Only the first enemy's type is checked, so a boss in any other slot does not skip
            // the drop.
            yield break;
        }
        // Integer Range excludes the maximum, so rand is 0 to 19.
        int rand = UnityEngine.Random.Range(0, 20);
        //アイテムドロップ確率
        int rate = 5 + RPGSceneManager.BattleManager.LevelParty + RPGSceneManager.BattleManager.LucParty - encounterEnemies.LevelEnemies - encounterEnemies.LucEnemies;
        if (RPGSceneManager.SkillManager.IsHighProbabilityGetTreasure(RPGSceneManager.BattleManager.Party))
        {
            rate += 7;
        }
        // Clamping to 5..19 keeps the drop chance between 5/20 (25%) and 19/20 (95%), whatever the
        // stats.
        rate = Mathf.Clamp(rate, 5, 19);
        //ドロップ失敗
        if (rate <= rand)
        {
            yield break;
        }
        // The delay shrinks as BattleSpeed grows, e.g. 0.05 s at speed 2.
        yield return new WaitForSeconds(0.1f / RPGSceneManager.BattleSystem.BattleSpeed);
        this.gameObject.SetActive(true);
        RPGSceneManager.BattleSystem.SystemMessage = Localize.Get("BATTLE_SYSTEM_MESSAGE27", Local.OTHER);
        AudioManager.PlaySE(ItemGetSE);
        itemText.text = Localize.Get("BATTLE_SYSTEM_MESSAGE26", Local.OTHER) + "\r\n\r\n";
        // Both NEW markers are cleared first; each GetItem call turns its own marker back on only
        // for an item not yet in the item index.
        newIcon1.SetActive(false);
        newIcon2.SetActive(false);
        GetItem(encounterEnemies, itemIcon, newIcon1);
        if (RPGSceneManager.SkillManager.IsEnableGetDoubleItem(RPGSceneManager.BattleManager.Party))
        {
            itemText.text += "\r\n";
            GetItem(encounterEnemies, itemIcon2, newIcon2);
        }
        else
        {
            // Clears the second slot so a sprite from an earlier drop does not stay visible when
            // only one item is given.
            itemIcon2.sprite = null;
        }

        // Yields at least one frame before reading input, then polls every frame until decide or
        // cancel is triggered.
        do
        {
            yield return null;
        } while (!PlayerInputManager.DecideTriggered && !PlayerInputManager.CancelTriggered);

        yield return new WaitForSeconds(1f / RPGSceneManager.BattleSystem.BattleSpeed);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// アイテムを取得
    /// </summary>
    /// <param name="encounterEnemies">敵パーティー</param>
    /// <param name="icon">アイテムアイコン</param>
    /// <param name="newIcon">new表示</param>
    private void GetItem(EncounterEnemies encounterEnemies, SpriteRenderer icon, GameObject newIcon)
    {
        // One random enemy is used for both the item roll and the gold fallback, so the gold shown
        // always belongs to that enemy.
        int i = UnityEngine.Random.Range(0, encounterEnemies.Enemies.Count);
        //ドロップ対象
        Item dropItem = null;
        //再取得回数
        int max = Mathf.Max(((int)(GameManager.TimeCounter / 3600d) - 15) / 3 + 2, 1);
        // Stops at the first roll that yields nothing or an item missing from the item index; if
        // every roll yields an indexed item, the last one is kept.
        for (int j = 0; j < max; j++)
        {
            dropItem = encounterEnemies.Enemies[i].GetItem();
            //ドロップしていない、ドロップが未取得のアイテムなら終了
            if (dropItem == null || !RPGSceneManager.ItemIndex.ItemIndexList.Contains(dropItem))
            {
                break;
            }
        }
        // When the party already carries 9 or more of this item, the drop turns into gold.
        if (RPGSceneManager.BattleManager.Items.Count(obj => obj == dropItem) >= 9)
        {
            dropItem = null;
        }
        if (dropItem == null)
        {
            int money = encounterEnemies.Enemies[i].Money;
            itemText.text += "　" + StringWidthConverter.ConvertToFullWidth(money.ToString()) + "Ｇ";
            icon.sprite = coin;
            RPGSceneManager.BattleManager.Money += money;
            newIcon.SetActive(false);
        }
        else
        {
            //ドロップしたslotを取得していないなら
            newIcon.SetActive(!RPGSceneManager.ItemIndex.ItemIndexList.Contains(dropItem));
            itemText.text += "　" + dropItem.NameItem;
            icon.sprite = dropItem.Icon;
            RPGSceneManager.BattleManager.ItemsAdd(dropItem, true);
            //武具ドロップ時に呪われる
            if (typeof(Weapon) == dropItem.GetType() || typeof(Shield) == dropItem.GetType() || typeof(Armor) == dropItem.GetType() || typeof(Helmet) == dropItem.GetType())
            {
                // Range(0, 24) yields 0 to 23: floor 3 or lower never curses, floor 10 curses when
                // the roll is 0 to 6 (7 of 24), and floor 27 or higher always curses.
                if (RPGSceneManager.MapManager.Floor - 3 > UnityEngine.Random.Range(0, 24))
                {
                    RPGSceneManager.BattleManager.CursedItems.Add(dropItem);
                }
            }
        }
    }

    void Update()
    {

    }
}
