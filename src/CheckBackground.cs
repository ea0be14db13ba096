/*
 * Scales this object with the camera zoom so the background grows as the view pulls out.
 */
using UnityEngine;

// 魔術般的讓棋盤看起來跟著放大縮小

public class CheckBackground : MonoBehaviour
{
    [SerializeField]
    private Transform ThisTransform = null;
    [SerializeField]
    private Camera MainCamera = null;

    void Start()
    {
    }

    void Update()
    {
        // A camera size of 10 gives scale 1; e.g. 15 gives 1.5.
        ThisTransform.localScale = Vector3.one * MainCamera.orthographicSize / 10;
    }
}
