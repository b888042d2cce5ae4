using UnityEngine;

public class mastBump : MonoBehaviour
{

		void Start ()
		{

		}

		void OnTriggerEnter (Collider bumpball)
		{
				if (bumpball.gameObject.tag == "Bullets") {
						GetComponent<AudioSource> ().Play ();
						// Slows the ball to a tenth, then pushes it from the ball toward the bumper,
						// minus 250 times that reduced velocity.
						bumpball.GetComponent<Rigidbody> ().velocity = bumpball.GetComponent<Rigidbody> ().velocity / 10;
						Vector3 From = transform.position - bumpball.transform.position - bumpball.GetComponent<Rigidbody> ().velocity * 250;
						bumpball.GetComponent<Rigidbody> ().AddForce (From);
				}
		}	
}
