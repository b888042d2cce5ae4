/*
 * Shakes this object for one second after a one-second delay, playing a sound as the shake begins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class stomp : MonoBehaviour
{
		public AudioClip st;

		public void godStomp ()
		{
				StartCoroutine ("shake");	
		}

		IEnumerator shake ()
		{
		
				float elapsed = 0;
				yield return new WaitForSeconds (1f);
				GetComponent<AudioSource> ().PlayOneShot (st);
				while (elapsed < 1f) {
			
						elapsed += Time.deltaTime;
						float x = Random.Range (-0.2f, 0.2f);
						float y = Random.Range (-0.15f, 0.15f);
						float z = Random.Range (-0.2f, 0.2f);
			
						// Offsets shrink with the remaining time, so at an elapsed time of 0.5, x
						// stays within ±0.1.
						transform.position = new Vector3 (x, y, z) * (1 - elapsed);
			
						yield return null;


				}
				// Returns the object to the origin, not to its starting position.
				transform.position = Vector3.zero;

		}
	
}
