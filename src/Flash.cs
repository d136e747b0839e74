/*
 * Coroutines that blink a coloured UI image on a canvas, some with a sound effect: a magic flash,
 * a long ending flash, a short black poison flash and a single white flash. Each coroutine saves
 * the canvas sorting layer and moves the canvas to the given player's layer when a player is
 * passed. Each one restores the saved layer before it finishes, so it has to run to its end for
 * the layer to come back. The image is hidden in Start, and each effect turns it on and off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Flash : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private AudioClip magicSE;
    [SerializeField] private AudioClip poisonSE;
    [SerializeField] private Canvas canvas;


    // Start is called before the first frame update
    void Start()
    {
        image.gameObject.SetActive(false);
    }

    /// <summary>
    /// The default colour is all zero, and the check below uses that to select grey, so passing a
    /// fully transparent black also gives grey. Timeline: a 0.2 s wait, then two blinks of 0.2 s on
    /// and 0.25 s off, then 0.8 s before the layer is restored, about 1.9 s in all.
    /// </summary>
    public IEnumerator FlashMagic(Color color = new Color(), Player player = null, bool playSe = true)
    {
        int sort = canvas.sortingLayerID;
        if (player != null)
        {
            canvas.sortingLayerID = player.LayerID;
        }

        if (playSe)
        {
            AudioManager.PlaySE(magicSE);
        }
        yield return new WaitForSeconds(0.2f);

        if (color == new Color())
        {
            // 117/255 on each channel gives an opaque mid-grey of about 0.46.
            image.color = new Color(117 / 255f, 117 / 255f, 117 / 255f, 1f);
        }
        else
        {
            image.color = color;
        }

        for (int i = 0; i < 2; i++)
        {
            image.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            image.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(0.8f);
        canvas.sortingLayerID = sort;
    }

    /// <summary>
    /// Starts like FlashMagic but blinks ten times, taking 0.2 + 10 × 0.45 = 4.7 s. It then leaves
    /// the image shown, restores the layer 2 s later, and hides the image 6 s after that, so for
    /// those last 6 s the image stays visible on the restored layer.
    /// </summary>
    public IEnumerator FlashEnding(Color color = new Color(), Player player = null, bool playSe = true)
    {
        int sort = canvas.sortingLayerID;
        if (player != null)
        {
            canvas.sortingLayerID = player.LayerID;
        }

        if (playSe)
        {
            AudioManager.PlaySE(magicSE);
        }
        yield return new WaitForSeconds(0.2f);

        if (color == new Color())
        {
            image.color = new Color(117 / 255f, 117 / 255f, 117 / 255f, 1f);
        }
        else
        {
            image.color = color;
        }

        for (int i = 0; i < 10; i++)
        {
            image.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            image.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.25f);
        }
        image.gameObject.SetActive(true);

        yield return new WaitForSeconds(2f);
        canvas.sortingLayerID = sort;

        yield return new WaitForSeconds(6f);
        image.gameObject.SetActive(false);
    }

    /// <summary>
    /// Always plays the poison sound and shows opaque black for 0.1 s. When player is null, the
    /// canvas layer is left unchanged.
    /// </summary>
    public IEnumerator FlashPoison(Player player)
    {
        int sort = canvas.sortingLayerID;
        if (player != null)
        {
            canvas.sortingLayerID = player.LayerID;
        }

        AudioManager.PlaySE(poisonSE);
        image.color = Color.black;
        image.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        
        image.gameObject.SetActive(false);
        canvas.sortingLayerID = sort;
    }

    /// <summary>
    /// A silent white flash of 0.25 s, with the same save and restore of the layer.
    /// </summary>
    public IEnumerator FlashOne(Player player)
    {
        int sort = canvas.sortingLayerID;
        if (player != null)
        {
            canvas.sortingLayerID = player.LayerID;
        }

        image.color = Color.white;
        image.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.25f);
        
        image.gameObject.SetActive(false);
        canvas.sortingLayerID = sort;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
