/*
 * Prepares the title screen: applies the saved BGM and SE volumes to the mixers, hides the opening
 * object and, outside language 0, the Japanese image, then blinks the start text. stats waits 1.5
 * seconds and then loads map_A.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class TimageFit : MonoBehaviour
{
		public GameObject opening;
		public UnityEngine.UI.Text start;
		public AudioMixerGroup bgm, se;
		public UnityEngine.UI.Image JPimage;

		void Start ()
		{
				bgm.audioMixer.SetFloat ("vol", Masters.Settings.BGM);
				se.audioMixer.SetFloat ("svol", Masters.Settings.SE);
				start.enabled = false;
				opening.SetActive (false);
				if (Masters.Languages != 0) {
						JPimage.enabled = false;
				}

				// The height takes the value of Screen.width and the width stays unchanged.
				GetComponent<UnityEngine.UI.Image> ().rectTransform.sizeDelta = new Vector2 (GetComponent<UnityEngine.UI.Image> ().rectTransform.sizeDelta.x, Screen.width);
				StartCoroutine ("blink");
		}

		IEnumerator blink ()
		{
				while (true) {
						// Toggles every 1.25 seconds until the object is disabled or destroyed.
						yield return new WaitForSeconds (1.25f);
						start.enabled = !start.enabled;
				}
		}

		public void stats (bool x)
		{
				StartCoroutine ("next", x);
		}

		IEnumerator next (bool x)
		{
				yield return new WaitForSeconds (1.5f);
				if (Masters.area_A.StageProgress == 0||x) {
						SceneManager.LoadScene ("map_A");
				} else {
						SceneManager.LoadScene ("map_A");
				}
		}
}
