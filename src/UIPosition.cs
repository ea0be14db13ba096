/*
 * Converts a world point, through the main camera's viewport, into an anchored position measured
 * from the canvas centre.
 */
using UnityEngine;

public class UIPosition
{
    /// <summary>
    /// 世界座標轉成Canvas中的anchoredPosition(以Canvas中心為原點)
    /// </summary>
    /// <param name="canvas">Canvas的RectTransform</param>
    /// <param name="world">世界座標</param>
    public static Vector2 WorldToUI(RectTransform canvas, Vector3 world)
    {
        Vector3 viewportPosition = Camera.main.WorldToViewportPoint(world);
        Vector2 canvasSize = canvas.sizeDelta;

        // Example: viewport x 0.75 on an 800-wide canvas gives (0.75 - 0.5) * 800 = 200.
        return new Vector2((viewportPosition.x - 0.5f) * canvasSize.x, (viewportPosition.y - 0.5f) * canvasSize.y);
    }
}
