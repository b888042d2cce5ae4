/*
 * Raises Masters.isFaul once per instance when an "Outs" collider leaves this trigger before the
 * stage is cleared.
 */
using UnityEngine;

public class Faul_checker : MonoBehaviour {
    int i;
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Outs") {
            if (i == 0 && !Masters.StageClear) {
                i++;
                Masters.isFaul = true;
            }
        }
    }
}
