using UnityEngine;

/// <summary>
/// Attaching this script to a camera will fit its viewport to the screen area between the two specified transforms.
/// </summary>
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen y grows upward, so bottomRight gives the bottom edge. For example,
            // a=(100,500) and b=(300,200) on an 800x600 screen give (0.125, 0.333, 0.25, 0.5).
            Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height,
                (b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);

            // The view size follows the viewport's share of screen height, so fullSize 1 on half
            // the screen gives 0.5.
            float v = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != v) mCam.orthographicSize = v;
        }
    }
}
