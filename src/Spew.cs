/*
 * Flung out as soon as it is created, it is destroyed about 5 s after landing on "Floor". Touching
 * "Gumi" destroys it in the air, but on the ground it grows to 3× over 1 s and sets isExpand.
 * Touching "deads" in the air makes GameController run Del_bullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spew : MonoBehaviour
{
		bool onGround;
		public bool isExpand;
		void Awake ()
		{
				GetComponent<Rigidbody> ().useGravity = true;
				transform.Rotate (-90, 180, 0);
				GetComponent<Rigidbody> ().AddForce (transform.up * -450);
				onGround = false;
				isExpand = false;
		}

		void Update ()
		{
				if (onGround) {
						StartCoroutine ("Dry");
				}
		}

		void OnCollisionEnter (Collision c)
		{
				if (c.gameObject.tag == "Floor") {
						onGround = true;
				}
				if (c.gameObject.tag == "Gumi") {
						if (!onGround) {
								Destroy (gameObject);
						} else if (c.gameObject.tag == "Gumi") {
								iTween.ScaleTo (this.gameObject, iTween.Hash ("x", 3, "y", 3, "time", 1f)); //大きくなる        
								isExpand = true;
						}
				}
				if(c.gameObject.tag=="deads"&&!onGround){
				GameObject.Find ("GameController").SendMessage ("Del_bullet");
				}
		}

		IEnumerator Dry ()
		{
				yield return new WaitForSeconds (5f);
				Destroy (gameObject);
		}
}
