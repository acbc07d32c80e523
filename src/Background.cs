/*
 * Keeps this object's x equal to the camera's by copying each camera-moved x, subscribed from
 * Awake until OnDestroy; y and z never change.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    private void Awake()
    {
        EventManager.SubscribeCameraMoved(TrackCameraMovement);
    }

    private void OnDestroy()
    {
        EventManager.UnsubscribeCameraMoved(TrackCameraMovement);
    }

    private void TrackCameraMovement(float xPosition)
    {
        transform.position = new Vector3(xPosition, transform.position.y, transform.position.z);
    }
}
