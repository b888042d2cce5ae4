using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The black screen "Black": IN fades it in over In_time seconds.
/// </summary>
public class Fade : MonoBehaviour
{
	public float In_time = 1.0f;

	IEnumerator IN ()
	{
		Image black = GetComponent<Image> ();
		black.enabled = true;
		for (float t = 0; t < In_time; t += Time.deltaTime) {
			black.color = new Color (0, 0, 0, t / In_time);
			yield return null;
		}
		black.color = new Color (0, 0, 0, 1);
	}
}
