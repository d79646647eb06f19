/*
 * Keeps the camera at the offset from its target that it had at Start, easing toward that spot
 * each physics step instead of snapping to it.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public Transform mTarget;
    private Vector3 mOffset;
    public float mSmoothing = 5f;

    // Use this for initialization
    void Start()
    {
        mOffset = transform.position - mTarget.position;
    }

    void FixedUpdate()
    {
        Vector3 targetCamPos = mTarget.position + mOffset;
        // Each step covers the fraction mSmoothing * deltaTime of the remaining gap; with 5 and a
        // 0.02 s step, that is 10 percent.
        transform.position = Vector3.Lerp(transform.position, targetCamPos, mSmoothing * Time.deltaTime);
    }
}
