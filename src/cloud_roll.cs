/*
 * Rotates the object around its Z axis at speedC degrees per second.
 */
using UnityEngine;

public class cloud_roll : MonoBehaviour
{
    public float speedC = 1f;
    void Update()
    {
        this.transform.Rotate(0, 0, speedC * Time.deltaTime);
    }
}
