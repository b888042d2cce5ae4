using UnityEngine;
using System.Collections;

/// <summary>
/// Handles the cannon's firing: it keeps a target marker along the barrel's local up axis, placing
/// it short of the nearest obstacle within range. fires plays the shot sound and spawns a bullet at
/// the muzzle, pausing the marker for half a second. ready stops every coroutine on this component,
/// the marker loop included.
/// </summary>
public class fire : MonoBehaviour
{
    public GameObject Bullet;
    public AudioClip isFire;
    RaycastHit hits;
    /// <summary>
    /// Marker distance when nothing is hit closer than this; also the upper limit for a ray hit to
    /// count.
    /// </summary>
    private float SetDis = 6f;
    /// <summary>
    /// Fixed local x offset of the marker.
    /// </summary>
    private float atGravity = -0.5f;

    public GameObject targetMark;

    void Start()
    {
        targetMark.transform.position = new Vector3(targetMark.transform.position.x, SetDis, targetMark.transform.position.z);
        targetMark.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        StartCoroutine("TargetMarker");
        StartCoroutine("fstFire");
    }

    private IEnumerator TargetMarker()
    {
        while (true)
        {
            // Casts 20 units along the barrel, but only hits nearer than SetDis (6) move the
            // marker.
            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.up), out hits, 20f) && Vector3.Distance(hits.point, transform.position) < SetDis)
            {
                // Places the marker 2 units short of the hit, with a minimum of 1: a hit at 4.5
                // gives 2.5, and a hit at 2 gives 0, raised to 1.
                float setpoint = Vector3.Distance(hits.point, transform.position) - 2f;
                if (setpoint < 1)
                {
                    setpoint = 1;
                }
                targetMark.transform.localPosition = new Vector3(atGravity, setpoint, 0);
            }
            else
            {
                targetMark.transform.localPosition = new Vector3(atGravity, SetDis, 0);
            }
            yield return null;
        }

    }

    private IEnumerator fires()
    {
        // Stops the marker loop during the shot; it restarts after 0.5 s, so a second fires call
        // in that window could start a second loop.
        StopCoroutine("TargetMarker");
        GetComponent<AudioSource>().PlayOneShot(isFire);
        Instantiate(this.Bullet, this.gameObject.transform.position, this.gameObject.transform.rotation);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("TargetMarker");
    }

    private void ready()
    {
        StopAllCoroutines();
    }

    private IEnumerator fstFire()
    {
        // Spawns one bullet at (0, −20, 0) at startup and destroys it half a second later.
        GameObject firstBullet = Instantiate(this.Bullet, new Vector3(0, -20, 0), this.gameObject.transform.rotation);
        yield return new WaitForSeconds(0.5f);
        Destroy(firstBullet);
    }
}
