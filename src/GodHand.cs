/*
 * Aligns rotPoint with the main camera's yaw, then slides this object linearly to local x 17 over
 * 2 s and removes it at 2.1 s, once the tween has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GodHand : MonoBehaviour
{
    public GameObject rotPoint;
    void Start()
    {
        float Cr = Camera.main.transform.eulerAngles.y;
        rotPoint.transform.eulerAngles = new Vector3(0, Cr, 0);
        StartCoroutine("goHand");
    }

    IEnumerator goHand()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", 17, "islocal", true, "time", 2.0f, "easetype", iTween.EaseType.linear));
        Destroy(gameObject, 2.1f);
        yield return null;
    }

    void Update()
    {
    }
}
