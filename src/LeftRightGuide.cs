/*
 * Bobs a pair of arrow markers outward by 2 units and back to centre, one full cycle per second,
 * while the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class LeftRightGuide : MonoBehaviour
{
    [SerializeField]
    private RectTransform rightArrow;
    [SerializeField]
    private RectTransform leftArrow;


    private void OnEnable()
    {
        // Unity stops an object's coroutines when it is disabled, so each enable restarts the loop
        // from the centred position.
        StartCoroutine(MoveArrow());
    }

    private IEnumerator MoveArrow()
    {
        while (true)
        {
            rightArrow.anchoredPosition = Vector2.zero;
            leftArrow.anchoredPosition = Vector2.zero;
            yield return new WaitForSeconds(0.5f);
            rightArrow.anchoredPosition = new Vector2(2, 0);
            leftArrow.anchoredPosition = new Vector2(-2, 0);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
