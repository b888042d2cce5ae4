/*
 * Drives one item button: set assigns which item it triggers, and gogo carries it out by giving
 * up, loading the GodHand scene, shaking the blocks or stomping the floor. Item counts live in
 * Masters.Settings.item and are lowered in gogo without a check. set disables the button when
 * stock is at zero, but item 0 stays usable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class UseItem : MonoBehaviour
{
		private int use;
		public AudioClip voice;

		void Start ()
		{

		}

		public void set (int x)
		{
				GetComponent<UnityEngine.UI.Button> ().interactable = true;
				use = x;
					
				// Item 0 needs no stock. For any other item, a count of 0 or less disables the
				// button.
				if (Masters.Settings.item [use] <= 0 && use != 0)
						GetComponent<UnityEngine.UI.Button> ().interactable = false;
		}

		void NonSet ()
		{
				GetComponent<UnityEngine.UI.Button> ().interactable = false;
		}

		void Update ()
		{
				// Checked every frame so the button stays off after a fail or a clear, even if set
				// ran again.
				if (Masters.isFaul || Masters.StageClear) {
						GetComponent<UnityEngine.UI.Button> ().interactable = false;
				}
		}

		public void gogo ()
		{	//アイテム使用
			switch (use) {
			case 0://ギブアップ
					// Stage 0 is the practice stage, and its controller is Practice_fieldContl.
					if (Masters.Stage_Number == 0) {
							GameObject.Find ("GameController").GetComponent<Practice_fieldContl> ().SendMessage ("GiveUp", "isGiveUp");
					} else {
							GameObject.Find ("GameController").GetComponent<GameContl> ().SendMessage ("GiveUp", "isGiveUp");
					}
					break;




			case 1://新手
					SceneManager.LoadScene ("GodHand", LoadSceneMode.Additive);
					Masters.Settings.item [1]--;
					break;




			case 2://蔵
					StartCoroutine ("clacks");
					Masters.Settings.item [2]--;
					break;	



			case 3://踏切
					GameObject.FindGameObjectWithTag ("Floor").GetComponent<stomp> ().SendMessage ("godStomp");
					Masters.Settings.item [3]--;
					break;	


			default:
					break;
			}
		}

		IEnumerator clacks ()
		{			
				GameObject[] blocks;
				// Targets are gathered before the waits, so objects tagged during the next 1.2
				// seconds are left out.
				blocks = GameObject.FindGameObjectsWithTag ("blocks");
				GameObject[] clacks;
				clacks = GameObject.FindGameObjectsWithTag ("clack");
				yield return new WaitForSeconds (0.5f);
				GetComponent<AudioSource> ().PlayOneShot (voice);
				yield return new WaitForSeconds (0.7f);
				foreach (GameObject blk in blocks) {
						blk.SendMessage ("V_clacks");
				}
				foreach (GameObject blk in clacks) {
						blk.SendMessage ("V_clacks");
				}
		}
}
