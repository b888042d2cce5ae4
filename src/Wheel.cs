/*
 * Moves a wheel mesh to follow its WheelCollider every frame: it sits on the ground-contact point
 * when grounded, or hangs at full suspension travel otherwise. Its spin angle builds up from rpm,
 * and the collider's steer angle is applied as yaw.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public WheelCollider wheelCollider;

    private float rotation;

    WheelHit hit;

    void Update()
    {
        Vector3 wheelPosition = wheelCollider.transform.TransformPoint(wheelCollider.center);

        if (wheelCollider.GetGroundHit(out hit))
        {
            // Lifting the contact point by one radius along the collider's up axis puts the wheel
            // centre on the ground.
            transform.position = hit.point + wheelCollider.transform.up * wheelCollider.radius;
        }
        else
        {
            transform.position = wheelPosition - wheelCollider.transform.up * wheelCollider.suspensionDistance;
        }

        transform.rotation = wheelCollider.transform.rotation * Quaternion.Euler(rotation, wheelCollider.steerAngle, 0);

        // 360/60 is integer division and equals 6, which turns revolutions per minute into degrees
        // per second; 100 rpm adds 600° per second.
        rotation += wheelCollider.rpm * (360 / 60) * Time.deltaTime;
    }
}
