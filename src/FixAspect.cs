/*
 * Once at Start, fits the mWidth:mHeight aspect into the window by shrinking and centering the
 * camera viewport. This leaves bars above and below, or at the sides, and later window resizes are
 * not followed.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FixAspect : MonoBehaviour
{
    public float mWidth;
    public float mHeight;

	// Use this for initialization
	void Start () {
        Camera cam = GetComponent<Camera>();
        float targetAspect = mWidth / mHeight;
        float windowAspect = (float)Screen.width / Screen.height;
        float scaleHeight = windowAspect / targetAspect;

        // Example: a 16:9 target (1.78) in a 4:3 window (1.33) gives scaleHeight 0.75, so the
        // viewport is 75 percent tall and starts at y 0.125. A wider window takes the else branch
        // and narrows the width instead.
        if (1f > scaleHeight)
        {
            cam.rect = new Rect(0, (1f - scaleHeight) / 2f, 1f, scaleHeight);
            cam.orthographicSize = Screen.width / 2f;
        }

        else
        {
            scaleHeight = 1f / scaleHeight;
            cam.rect = new Rect((1f - scaleHeight) / 2f, 0, scaleHeight, 1);
            cam.orthographicSize = Screen.height / 2f;
        }
	}
}
