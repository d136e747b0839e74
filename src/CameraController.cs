/*
 * Sets the camera viewport in Awake to the largest centred rectangle of aspect x_aspect:y_aspect,
 * adding bars on top and bottom for narrower screens or on the sides for wider ones; the fields
 * are read only in Awake.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// 16：9
    /// </summary>
    public float x_aspect = 16f;
    /// <summary>
    /// 16：9
    /// </summary>
    public float y_aspect = 9f;

    /// <summary>
    /// カメラを制御する
    /// </summary>
    private void Awake()
    {
        Camera cam = GetComponent<Camera>();
        Rect rect = calcAspect(x_aspect, y_aspect);
        cam.rect = rect;
    }

    /// <summary>
    /// アスペクトを計算し、canvasのrectを書き換える
    /// </summary>
    /// <param name="width">横幅</param>
    /// <param name="height">縦幅</param>
    /// <returns>アスペクト比を再設定したcanvasのrect</returns>
    private Rect calcAspect(float width, float height)
    {
        // Example with 16:9: on a 4:3 screen xAspect = 1.333/1.778 = 0.75, giving height 0.75 at y
        // 0.125; on a 21:9 screen xAspect = 1.3125, giving width 0.762 at x 0.119.
        float yAspect = width / height;
        float xAspect = ((float)Screen.width / (float)Screen.height) / yAspect;

        Rect rect = new Rect(0, 0, 1, 1);

        if (1f > xAspect)
        {
            rect.x = 0;
            rect.y = (1f - xAspect) / 2f;
            rect.width = 1f;
            rect.height = xAspect;
        }
        else
        {
            float AX = 1f / xAspect;
            rect.x = (1f - AX) / 2f;
            rect.y = 0;
            rect.width = AX;
            rect.height = 1f;
        }

        return rect;
    }
}
