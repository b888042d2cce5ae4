/*
 * A balloon that either bobs up and down or drifts sideways, using iTween, and pops into the poff
 * effect when hit hard enough.
 */
using UnityEngine;
using System.Collections;

public class balloon : MonoBehaviour
{
    public GameObject poff;
    public bool side_move;
    void Start()
    {
        if (side_move)
        {
            StartCoroutine("moves");
        }
        else
        {
            // Moves to local y 2.5 over 3 seconds and back, repeating, with cubic easing at both
            // ends.
            iTween.MoveTo(gameObject, iTween.Hash("y", 2.5f, "time", 3f, "looptype", iTween.LoopType.pingPong, "islocal", true, "easetype", iTween.EaseType.easeInOutCubic));
        }
    }

    private IEnumerator moves()
    {
        // First glides to x 7 over 7 seconds; the wait below lets that tween finish before the
        // endless 15-second swing to x −7 and back starts.
        iTween.MoveTo(gameObject, iTween.Hash("x", 7, "time", 7f, "easetype", iTween.EaseType.easeInOutCubic));
        yield return new WaitForSeconds(7f);
        iTween.MoveTo(gameObject, iTween.Hash("x", -7, "time", 15f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutCubic));
        yield return null;
    }

    private void OnCollisionEnter(Collision c)
    {
        // Only impacts with a relative speed above 5 pop it; slower touches leave it intact.
        if (c.relativeVelocity.magnitude>5)
        {
            Instantiate(poff, transform.position, poff.transform.rotation);
            Destroy(gameObject);
        }
    }
}
