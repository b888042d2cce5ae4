/*
 * Each frame, follows the object tagged Bullets by copying its position and collider radius. When
 * no such object exists, the collider is switched off.
 */
using UnityEngine;

public class ghostBall : MonoBehaviour
{
		private GameObject bullet;

		void Start ()
		{

				GetComponent<SphereCollider> ().enabled = false;
		}

		void Update ()
		{
				bullet = GameObject.FindGameObjectWithTag ("Bullets");
				if (bullet != null) {
						GetComponent<SphereCollider> ().enabled = true;
						GetComponent<SphereCollider> ().radius = bullet.GetComponent<SphereCollider> ().radius;
						transform.position = bullet.transform.position;

				} else {
						GetComponent<SphereCollider> ().enabled = false;
				}

		}

}
