/*
 * Moves the camera along x only when the player strays more than xPositionFreedom from it, then
 * raises a camera-moved event with the new x.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float xPositionFreedom = 10f;

    private void Awake()
    {
        EventManager.SubscribePlayerMoved(TrackPlayerMovement);
    }

    private void OnDestroy()
    {
        EventManager.UnsubscribePlayerMoved(TrackPlayerMovement);
    }

    private void TrackPlayerMovement(float xPosition)
    {
        var difference = xPosition - transform.position.x;
        var xMovement = 0f;
        // Inside the dead zone nothing moves and no event fires; outside it, the camera is placed
        // exactly xPositionFreedom behind the player, e.g. freedom 10, camera 0, player 12 gives
        // camera x 2.
        if (System.Math.Abs(difference) > xPositionFreedom)
        {
            if (difference > 0f)
            {
                xMovement = xPosition - xPositionFreedom;
            }
            else
            {
                xMovement = xPosition + xPositionFreedom;
            }
            transform.position = new Vector3(xMovement, transform.position.y, transform.position.z);
            EventManager.TriggerCameraMoved(transform.position.x);
        }
    }
}
