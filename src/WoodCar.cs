/*
 * Drives a four-wheel vehicle through its WheelColliders. At Awake, a positive endrun starts it
 * driving after that many seconds; otherwise, unless isShip is set, all four wheels are braked so
 * it stays put. Other objects start motion by message: run1 applies a fixed drive and steer, and
 * neverRun sets rear torque to a given value.
 */
using UnityEngine;
using System.Collections;

public class WoodCar : MonoBehaviour
{

    public WheelCollider FrontLeft;
    public WheelCollider FrontRight;
    public WheelCollider RearLeft;
    public WheelCollider RearRight;
    public float pow = 20;
    public float BrakePow = 20000f;
    /// <summary>
    /// Steer angle, in degrees, that runTo gives both front wheels.
    /// </summary>
    public float ang;

    /// <summary>
    /// Delay in seconds before runTo starts driving; zero or less brakes the vehicle in place
    /// instead.
    /// </summary>
    public float endrun;

    public bool isShip;

    private void Awake()
    {
        if (endrun > 0)
        {
            StartCoroutine("runTo");
        }
        else
        {
            if (!isShip)
            {
                FrontLeft.brakeTorque = BrakePow;
                FrontRight.brakeTorque = BrakePow;
                RearLeft.brakeTorque = BrakePow;
                RearRight.brakeTorque = BrakePow;
            }
        }
    }

    /// <summary>
    /// Releases the brakes, drives the rear wheels for MovTime seconds, then brakes all four; the
    /// motor torque is left set when the brakes return.
    /// </summary>
    private IEnumerator MovCar(float MovTime)
    {
        FrontLeft.brakeTorque = 0;
        FrontRight.brakeTorque = 0;
        RearLeft.brakeTorque = 0;
        RearRight.brakeTorque = 0;
        RearLeft.motorTorque = pow;
        RearRight.motorTorque = pow;
        yield return new WaitForSeconds(MovTime);

        RearLeft.brakeTorque = BrakePow;
        RearRight.brakeTorque = BrakePow;
        FrontLeft.brakeTorque = BrakePow;
        FrontRight.brakeTorque = BrakePow;
    }

    private IEnumerator runTo()
    {
        // Brake torque is not cleared here, so with endrun > 0 Awake never sets it and the wheels
        // start free.
        yield return new WaitForSeconds(endrun);
        RearLeft.motorTorque = pow;
        RearRight.motorTorque = pow;
        FrontLeft.steerAngle = ang;
        FrontRight.steerAngle = ang;
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Called by name through SendMessage, for example from runcar, with fixed torque 10 and 15°
    /// steer.
    /// </summary>
    private void run1()
    {
        RearLeft.motorTorque = 10;
        RearRight.motorTorque = 10;
        FrontLeft.steerAngle = 15;
        FrontRight.steerAngle = 15;
    }

    public void neverRun(float sp)
    {
        RearLeft.motorTorque = sp;
        RearRight.motorTorque = sp;
    }
}
