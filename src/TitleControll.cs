/*
 * Tapping this object loads the map once Masters.fileReadOnce is set. A small R button opens a
 * Yes/No prompt, and Yes sends ResetData to master.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleControll : MonoBehaviour
{
		public GameObject master;
		bool resetFlg;
		void Start ()
		{
				resetFlg = false;
		}

		void OnGUI ()
		{
				// resetFlg switches the GUI between the R button and the Yes/No pair.
				if (!resetFlg) {
						if (GUI.Button (new Rect (Screen.width - 60, Screen.height - 25, 60, 25), "<size=10>R</size>")) {
								resetFlg = true;
						}
				} else {
						if (GUI.Button (new Rect (Screen.width / 2 - 100, Screen.height / 2 + 100, 100, 50), "<b>No</b>")) {
								resetFlg = false;
						}
						if (GUI.Button (new Rect (Screen.width / 2 + 100, Screen.height / 2 + 100, 100, 50), "<b>Yes</b>")) {
								master.SendMessage ("ResetData");
								resetFlg = false;
						}
				}
		}

		void OnMouseDown ()
		{

				if (Masters.fileReadOnce) {
						SceneManager.LoadScene ("map");
				}
		}
}
