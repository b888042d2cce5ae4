using UnityEngine;

public class ghostBall : MonoBehaviour
{
		private GameObject sBallet;

		void Start ()
		{

				GetComponent<SphereCollider> ().enabled = false;
		}

		void Update ()
		{
				// Follows the first "Bullets" object every frame, copying its radius, and turns
				// off when none exists.
				sBallet = GameObject.FindGameObjectWithTag ("Bullets");
				if (sBallet != null) {
						GetComponent<SphereCollider> ().enabled = true;
						GetComponent<SphereCollider> ().radius = sBallet.GetComponent<SphereCollider> ().radius;
						transform.position = sBallet.transform.position;

				} else {
						GetComponent<SphereCollider> ().enabled = false;
				}

		}

}
