/*
 * Keeps the camera on its target: Start puts a FocusArea around the target collider's bounds, and
 * LateUpdate moves the area with the target and centers the camera on it, keeping the camera's z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Collider2D target;
    public Vector2 focusAreaSize;

    FocusArea focusArea;

    public void Start()
    {
        focusArea = new FocusArea(target.bounds, focusAreaSize);
    }

    public void LateUpdate()
    {
        focusArea.Update(target.bounds);
        transform.position = new Vector3(focusArea.center.x, focusArea.center.y, transform.position.z);
    }
}
