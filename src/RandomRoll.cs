/*
 * Starts turned by 90, 180 or 270 degrees. The first bullet entering its trigger turns it 90 more
 * with a 2-in-3 chance, unless a bullet has already collided with it.
 */
using UnityEngine;

public class RandomRoll : MonoBehaviour
{
		bool toch;

		void Start ()
		{
				int t = Random.Range (1, 4);
				transform.Rotate (0, 90 * t, 0);

		}

		void OnTriggerEnter (Collider c)
		{
		if (c.tag == "Bullets" && !toch) {
			toch = true;
			int t= Random.Range (0, 3);
			if( t!=0)
			transform.eulerAngles+=new Vector3(0,90,0);
			}
		}
		    void OnCollisionEnter(Collision col){
        if (col.gameObject.tag=="Bullets" && !toch) {
            toch = true;
        }
    }
}
