/*
 * Spawns a new-item popup under the screen canvas on each call and stacks the popups downward by
 * slot. It reuses the first slot whose popup has been destroyed, since Unity's == reports a
 * destroyed object as null.
 */
using System.Collections.Generic;
using UnityEngine;


public class PopupEffectManager : MonoBehaviour
{
    private List<NewItemPopup> newItemPopups = new List<NewItemPopup>();
    [SerializeField]
    private RPGSceneManager RPGSceneManager;
    [SerializeField]
    private NewItemPopup newItemPrefab;

    public void NewItemPopup(Item item)
    {
        NewItemPopup newItemPopup = Instantiate(newItemPrefab, Vector3.zero, Quaternion.identity, RPGSceneManager.CanvasScreenObj.transform);
        newItemPopup.SetItem(item);

        int newItemPopupNum = -1;

        for (int i = 0; i < newItemPopups.Count; i++)
        {
            if (newItemPopups[i] == null)
            {
                newItemPopups[i] = newItemPopup;
                newItemPopupNum = i;
                break;

            }
        }
        if (newItemPopupNum == -1)
        {
            newItemPopups.Add(newItemPopup);
            newItemPopupNum = newItemPopups.Count - 1;
        }

        // Each slot sits 16 units below the one before it: slot 0 is at (-200, 110) and slot 2 at
        // (-200, 78).
        newItemPopup.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 110 + 16 * newItemPopupNum * -1);
    }

}
