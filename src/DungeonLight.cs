/*
 * Shows a circle of light on the dungeon view by sizing a RectTransform to the light's diameter
 * and filling every tilemap cell whose centre point lies farther than the radius from the origin
 * with a black tile. The radius is stored in the RectTransform itself, and each change repaints
 * the whole block of tiles. LightUp and LightDown are coroutines that move the radius 0.1 per
 * frame toward a clamped target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class DungeonLight : MonoBehaviour
{
    [SerializeField] private RectTransform lightObj;
    [SerializeField] private Tilemap tilemap;
    [SerializeField] private TileBase tileBaseBlack;
    [SerializeField] private Transform transformScale;
    private readonly float rudiusMin = 1.75f;
    private readonly float rudiusMax = 20;
    /// <summary>
    /// This is the truncated x scale, and SetTile divides 128 by it, so the scale must be at least
    /// 1.
    /// </summary>
    private int ScaleGrid => (int)transformScale.localScale.x;
    public float LightRudius
    {
        get
        {
            return lightObj.sizeDelta.x / 2;
        }
        set
        {
            // The radius is kept between 1.75 and 20, and the rect is set to twice that as its
            // width and height.
            float r = Mathf.Clamp(value, rudiusMin, rudiusMax);
            lightObj.sizeDelta = Vector2.one * r * 2f;
            SetTile(r);
        }
    }

    private void SetTile(float r) 
    {
        for (int x = -128 / ScaleGrid; x < 128 / ScaleGrid; x++)
        {
            for (int y = -128 / ScaleGrid; y < 128 / ScaleGrid; y++)
            {
                Vector3Int pos = x * Vector3Int.right + y * Vector3Int.up;

                // This is the cell's centre point: with ScaleGrid 16, cell (2,0) maps to (2.5,
                // 0.5, 0.5), whose length is about 2.6, so the cell turns black for any radius
                // under 2.6.
                if (((Vector3)pos * ScaleGrid / 16f + Vector3.one * ScaleGrid / 32f).magnitude > r)
                {
                    tilemap.SetTile(pos, tileBaseBlack);
                }
                else
                {
                    tilemap.SetTile(pos, null);
                }
            }
        }
    }

    public IEnumerator LightUp(float rudius)
    {
        if (rudius <= LightRudius)
        {
            yield break;
        }
        float targetR = Mathf.Clamp(rudius, rudiusMin, rudiusMax);
        while (true)
        {
            LightRudius += 0.1f;
            // Going from 2.0 toward 2.35, the radius steps to 2.1 and 2.2, then 2.3 is within 0.1
            // of the target and the radius snaps to 2.35.
            if (targetR - LightRudius <= 0.1f)
            {
                LightRudius = targetR;
                yield break;
            }
            yield return null;
        }

    }

    public IEnumerator LightDown(float rudius)
    {
        if (rudius >= LightRudius)
        {
            yield break;
        }
        float targetR = Mathf.Clamp(rudius, rudiusMin, rudiusMax);
        while (true)
        {
            LightRudius -= 0.1f;
            if (LightRudius - targetR <= 0.1f)
            {
                LightRudius = targetR;
                yield break;
            }
            yield return null;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

}
