using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shots counter on "bulletsUI": shows the shots left.
/// </summary>
public class bulletsUI : MonoBehaviour
{
	void setBullets (int n)
	{
		moveBullets (n);
	}

	void moveBullets (int n)
	{
		GetComponent<Text> ().text = "× " + n;
	}
}
