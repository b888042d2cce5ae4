/*
 * Hides its image at start. gets spawns a star burst as a child of the camera at local (-aspect,
 * 1.56, 5), so a 16:9 screen puts it at x = -1.78.
 */
using UnityEngine;

public class item_icon : MonoBehaviour
{

		void Start ()
		{
				GetComponent<UnityEngine.UI.Image> ().enabled = false;
		}

		void gets ()
		{
		
				Camera cam = Camera.main;
				float aspect = Screen.width / (float)Screen.height;
			
				Vector3 v = new Vector3 (-aspect, 1.56f, 5f);
		
				GameObject burst = Instantiate (Resources.Load ("star_particle2"), Vector3.zero, gameObject.transform.rotation) as GameObject;
				burst.transform.parent = cam.transform;
				burst.transform.localPosition = v;
				burst.GetComponent<ParticleSystem> ().startSize = 0.2f;
				burst.GetComponent<ParticleSystem> ().startSpeed = 5.0f;

				



			
		}



}
