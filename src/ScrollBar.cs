/*
 * Shows a vertical scroll thumb with blinking up and down icons. Open sizes the thumb from the
 * scroll range and visible line count, and the Scroll setter moves it one step per line. Open must
 * run before Scroll, because it sets the step size and the maximum the setter checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrollBar : MonoBehaviour
{
    [SerializeField]
    RectTransform rectTransform;
    [SerializeField]
    RectTransform rectTransformFront;
    float delataScroll;
    [SerializeField]
    RectTransform iconUp;
    [SerializeField]
    RectTransform iconDown;
    int maxScrol;

    IEnumerator IconAnimationCo()
    {
        while (true)
        {
            iconUp.anchoredPosition = Vector2.zero;
            iconDown.anchoredPosition = Vector2.zero;
            // The icons swap between rest and a small offset every half second; deactivating the
            // object stops this loop and OnEnable restarts it.
            yield return new WaitForSeconds(0.5f);
            iconUp.anchoredPosition = new Vector2(0f, 0.125f);
            iconDown.anchoredPosition = new Vector2(0f, -0.125f);
            yield return new WaitForSeconds(0.5f);
        }
    }
    private void OnEnable()
    {
        StartCoroutine(IconAnimationCo());
    }
    /// <summary>
    /// ЧЅНУЧв Scroll ЙйПЭ ХЉБт ММЦУ Жт
    /// </summary>
    public void Open(int max, int lineNum)
    {
        maxScrol = max;
        if (max == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        // The track is split into max + lineNum equal steps: a height of 200 with max 6 and
        // lineNum 4 gives a step of 20 and a thumb 80 tall.
        delataScroll = rectTransform.sizeDelta.y / (max + lineNum);
        rectTransformFront.sizeDelta = new Vector2(rectTransformFront.sizeDelta.x, delataScroll * lineNum);
        gameObject.SetActive(true);
    }
    public int Scroll
    {
        set
        {
            // StartCoroutine needs an active object, so an inactive bar jumps straight to the
            // position.
            if (gameObject.activeInHierarchy)
                StartCoroutine(MoveScroll(-delataScroll * value));
            else
                rectTransformFront.anchoredPosition = new Vector2(0f, -delataScroll * value);
            // The up icon hides at the top (0) and the down icon at maxScrol.
            iconUp.gameObject.SetActive(value != 0);
            iconDown.gameObject.SetActive(!(value == maxScrol));
        }
    }

    IEnumerator MoveScroll(float target)
    {
        float from = rectTransformFront.anchoredPosition.y;
        float toPos = target;
        // The step size comes from the first frame's deltaTime, so the glide lasts about 0.15
        // seconds at a steady frame rate.
        float delta = (toPos - from) / 0.15f * Time.deltaTime;
        while (true)
        {
            if(delta >= 0)
            {
                // The thumb moves one step while at least a full step remains, then snaps to the
                // target so it never overshoots.
                if (toPos - rectTransformFront.anchoredPosition.y >= delta)
                    rectTransformFront.anchoredPosition += new Vector2(0, delta);
                else
                {
                    rectTransformFront.anchoredPosition = new Vector2(0, toPos);
                    break;
                }
            }
            else
            {
                if (toPos - rectTransformFront.anchoredPosition.y <= delta)
                    rectTransformFront.anchoredPosition += new Vector2(0, delta);
                else
                {
                    rectTransformFront.anchoredPosition = new Vector2(0, toPos);
                    break;
                }
            }
            yield return null;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
