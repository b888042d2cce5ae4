/*
 * A trigger zone that takes in bullets: each bullet entering it has its collider disabled, is
 * destroyed 0.1 s later, and its position is sent to body as a "drink" message.
 */
using UnityEngine;

public class bullet_sarching : MonoBehaviour
{
    public GameObject body;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Bullets")
        {
            // Disabling the collider at once stops the same bullet from triggering again before
            // its delayed destroy.
            col.GetComponent<Collider>().enabled = false;
            Destroy(col.gameObject, 0.1f);
            body.SendMessage("drink", col.transform.position);
        }
    }
}
