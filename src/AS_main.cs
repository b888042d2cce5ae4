/*
 * After a two-second delay, finds the cannon object named from the saved cannon index (SetCannon 2
 * looks up "Cannon_2") and re-parents this object under it so it follows that cannon.
 */
using UnityEngine;
using System.Collections;

public class AS_main : MonoBehaviour
{
    GameObject cannon;
    void Start()
    {
        StartCoroutine("getCannon");
    }

    private IEnumerator getCannon()
    {
        // The delay lets the cannon object exist before the lookup; if no object has that name,
        // cannon stays null and the next line throws.
        yield return new WaitForSeconds(2);
        cannon = GameObject.Find("Cannon_" + Masters.Settings.SetCannon);
        gameObject.transform.parent = cannon.transform;
    }
}
