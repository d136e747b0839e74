/*
 * Models a treasure chest that pays out money or one item when inspected. It then shows a rising
 * icon popup, marks the tile broken and may fire a TreasureEvent hook. BreakTile here only
 * switches to the open state, so a chest whose flag was set is shown open after reload rather than
 * removed. isOpen, sprites and the large-map icon stay in step, and the extra renderers mirror the
 * main sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class MapEventTreasure : MapEventTile
{
    [SerializeField] private Sprite openSprite;
    [SerializeField] private Sprite closeSprite;
    [SerializeField] private Item item;
    /// <summary>
    /// These are fallback items. Each one replaces the current pick when the party already holds
    /// that pick.
    /// </summary>
    [SerializeField] private Item itemSub;
    [SerializeField] private Item itemSubSub;
    [SerializeField] private int money;
    [SerializeField] private AudioClip SE;
    private bool isOpen;
    [SerializeField] private List<SpriteRenderer> spriteRenderers;
    [SerializeField] private TreasureEvent treasureEvent;
    [SerializeField] private GameObject eventObj;
    [SerializeField] private Sprite iconCoin;
    [SerializeField] private float timePopup = 1.0f;
    /// <summary>
    /// This is the popup instance shared by IconPopupCo and InspectTile, so either one can destroy
    /// it.
    /// </summary>
    private GameObject clone;
    [SerializeField] private TileBase openTileBase;

    public override TileBase LargeMapTile
    {
        get
        {
            if(isOpen)
            {
                return openTileBase;
            }
            return largeMapTile;
        }
    }
    
    public override string Description
    {
        get
        {
            if (isOpen)
            {
                return Localize.Get("MAP_EVENT_DESC11", Local.OTHER);
            }
            return Localize.Get("MAP_EVENT_DESC12", Local.OTHER);
        }
    }

    public override IEnumerator OnTile(Player player = null)
    {
        yield break;
    }

    public override void Init(RPGSceneManager manager, Map map)
    {
        base.Init(manager, map);
        // isOpen is not serialized and starts false, so at load the closed sprite is set first.
        // The manager then calls BreakTile afterwards for chests already taken.
        if (isOpen)
        {
            SpriteRenderer.sprite = openSprite;
        }
        else
        {
            SpriteRenderer.sprite = closeSprite;
        }
        SpriteUpdate();
    }

    public override void BreakTile()
    {
        isOpen = true;
        SpriteRenderer.sprite = openSprite;
        SpriteUpdate();
    }

    private void SpriteUpdate()
    {
        for (int i = 0; i < spriteRenderers.Count; i++)
        {
            spriteRenderers[i].sprite = SpriteRenderer.sprite;
        }
    }

    public override IEnumerator InspectTile(Player player = null)
    {
        // The branches are tried in this order: already open, empty chest, money only, the
        // inventory check for the item, then the item award.
        if (isOpen)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE17", Local.OTHER), null, true, false);
        }
        else if(item == null && money == 0)
        {
            BreakTile();
            // In this branch money is 0, so only the open state, sound and message change.
            RPGSceneManager.BattleManager.Money += money;
            StartCoroutine(AudioManager.PlayOnlySE(SE, RPGSceneManager));

            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE17", Local.OTHER), null, true, false);
            RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
        }
        else if(item == null)
        {
            BreakTile();
            RPGSceneManager.BattleManager.Money += money;
            StartCoroutine(AudioManager.PlayOnlySE(SE, RPGSceneManager));
            
            StartCoroutine(IconPopupCo(iconCoin));

            // The amount is shown as text with a "G" suffix converted to full width. For example,
            // 150 becomes "150G" in full-width form.
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE16", Local.OTHER).Replace("{item}", StringWidthConverter.ConvertToFullWidth(money.ToString() + "G")), null, false, false);
            RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;
        }
        else if (RPGSceneManager.BattleManager.Items.FindAll(obj => obj == item).Count >= 9)
        {
            Sprite spriteTemp = SpriteRenderer.sprite;
            SpriteRenderer.sprite = openSprite;
            List<string> addMessage = new List<string>();
            addMessage.Add(Localize.Get("ENENT_MESSAGE18", Local.OTHER).Replace("{item}", item.NameItem));
            addMessage.Add(Localize.Get("ENENT_MESSAGE19", Local.OTHER));

            StartCoroutine(AudioManager.PlayOnlySE(SE, RPGSceneManager));
            yield return RPGSceneManager.MessageWindow.ShowMessage("", addMessage, false, false);
            SpriteRenderer.sprite = spriteTemp;

        }
        else
        {
            Item getItem = item;
            // Fallbacks are checked in turn. If the party holds the main item it gets itemSub, and
            // if it holds that too it gets itemSubSub. With itemSub null and the main item held,
            // it goes straight to itemSubSub.
            if(itemSub != null && RPGSceneManager.BattleManager.Items.Contains(getItem))
            {
                getItem = itemSub;
            }
            if (itemSubSub != null && RPGSceneManager.BattleManager.Items.Contains(getItem))
            {
                getItem = itemSubSub;
            }
            BreakTile();
            RPGSceneManager.BattleManager.ItemsAdd(getItem, true);
            StartCoroutine(AudioManager.PlayOnlySE(SE, RPGSceneManager));
            
            StartCoroutine(IconPopupCo(getItem.Icon));
            // The short wait lets the popup, which itself waits 0.1s, appear before the message
            // opens.
            yield return new WaitForSeconds(0.2f);

            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE16", Local.OTHER).Replace("{item}", getItem.NameItem), null, false, false);

            if (treasureEvent != null)
            {
                treasureEvent.EventOn(RPGSceneManager);
            }

            RPGSceneManager.MapManager.IsBrokenEventMass[PosNum] = true;

            // The popup is removed once the message closes, even if its own timer has not
            // finished.
            if (clone != null)
            {
                Destroy(clone);
            }
            clone = null;
        }
    }

    private IEnumerator IconPopupCo(Sprite sprite)
    {
        yield return new WaitForSeconds(0.1f);
        
        // The popup is parented to the scene canvas but placed in world space half a unit above
        // the chest.
        clone = Instantiate(eventObj, Vector3.zero, Quaternion.identity, RPGSceneManager.CanvasObj.transform);
        clone.transform.position = gameObject.transform.position + Vector3.up * 0.5f;
        var spriteRenderers = clone.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            spriteRenderer.sprite = sprite;
        }

        // It rises at one unit per second for about a quarter second, about 0.25 units, then holds
        // for timePopup seconds.
        for (float f = 0.0f; f < 0.25f; f += Time.deltaTime)
        {
            clone.transform.position += Vector3.up * 1.0f * Time.deltaTime;
            yield return null;
        }
        yield return new WaitForSeconds(timePopup);

        // InspectTile may have destroyed the popup already, so the null check avoids a second
        // Destroy.
        if (clone != null)
        {
            Destroy(clone);
        }
        clone = null;
    }


    public override IEnumerator UseCommandTile(SpecialCommand command, Player player = null)
    {
        yield break;
    }

    public override IEnumerator UseMagicTile(Magic magic, Player player = null)
    {
        yield return null;
    }
}
