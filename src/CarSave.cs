/*
 * Keeps the car's box collider off for two seconds, then turns off this object's own box collider
 * and turns the car's back on, so the two colliders are not enabled at the same time.
 */
using UnityEngine;
using System.Collections;

public class CarSave : MonoBehaviour
{
    public GameObject car;

    private void Awake()
    {
        car.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine("Ons");
    }

    private IEnumerator Ons()
    {
        yield return new WaitForSeconds(2f);
        GetComponent<BoxCollider>().enabled = false;
        car.GetComponent<BoxCollider>().enabled = true;
    }
}
