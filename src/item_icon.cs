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
				// Screen aspect ratio, e.g. 16:9 gives about 1.78, used to push the burst toward
				// the left edge.
				float height = Screen.width / (float)Screen.height;
			
				Vector3 v = new Vector3 (-height, 1.56f, 5f);
		
				GameObject getb = Instantiate (Resources.Load ("star_particle2"), Vector3.zero, gameObject.transform.rotation) as GameObject;
				getb.transform.parent = cam.transform;
				// Set after parenting so the position is relative to the camera.
				getb.transform.localPosition = v;
				getb.GetComponent<ParticleSystem> ().startSize = 0.2f;
				getb.GetComponent<ParticleSystem> ().startSpeed = 5.0f;

				



			
		}



}
