/*
 * Enables the SphereCollider half a second after Start through a one-shot coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class validC : MonoBehaviour { //発見者用でRadarに付け足し

	void Start () {
		StartCoroutine ("switchOn");
	}

	IEnumerator switchOn() {
		yield return new WaitForSeconds (0.5f);
		GetComponent<SphereCollider> ().enabled = true;
	}
}
