/*
 * Sets the Animator float "moves" to 1 when the object starts.
 */
using UnityEngine;

public class OP_cannon : MonoBehaviour
{
		private Animator anim;
		
		void Start ()
		{
				anim = GetComponent<Animator> ();
				anim.SetFloat ("moves", 1);
		}

		void Update ()
		{
			
		}
}
