/*
 * Places a medal icon 10% from the left and top edges, 4.5 units in front of the main camera, and
 * parents it to the camera so it stays on screen. It then shows Masters.total_medals.
 */
using UnityEngine;

public class MedalNombers : MonoBehaviour
{
		public GameObject icon;

		void Start ()
		{
				Vector3 pos=new Vector3(Screen.width * 0.1f,Screen.height*0.9f,4.5f);
				this.gameObject.transform.position=	Camera.main.ScreenToWorldPoint(pos);
				this.gameObject.transform.parent=Camera.main.transform;
				GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", new Vector2 (0.0625f, 0.0625f));
				GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.0625f, 0.8125f));
				icon.GetComponent<TextMesh> ().text = Masters.total_medals.ToString ();
		}
}
