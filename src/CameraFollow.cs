/*
 * Each late frame, moves this object toward the lookAt target's position plus a fixed offset,
 * either easing toward it or snapping straight to it.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform lookAt;
    private bool smooth = true;
    private float smoothSpeed = 0.30f;
    private Vector3 offset = new Vector3(0.0f, 1.9f, 7.5f);

    private void LateUpdate()
    {
        Vector3 desiredPosition = lookAt.transform.position + offset;
        if (smooth)
        {
            // Covers 30% of the remaining gap per frame, so a camera 10 units off ends 7 units off
            // after one frame.
            transform.position = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);
        }
        else
        {
            transform.position = desiredPosition;
        }
    }




}
