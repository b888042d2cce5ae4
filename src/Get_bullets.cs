/*
 * Shows one ball slot in the selection menu and lets the player pick it.
 * Masters.Settings.Bullets[Bullet_No] holds the slot state. A value of 1 plays the unlock sequence
 * and becomes 2, and a value of 2 or more shows the icon and accepts clicks. Picking stores 3 in
 * the slot state and makes the previously selected slot, found by its object name, refresh through
 * change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Get_bullets : MonoBehaviour
{
		public int Bullet_No;
		GameObject cild;
		GameObject Selectted;
		public AudioClip Get_sound;
		public AudioClip fanf_sound;
		public GameObject SendObj;
		public GameObject tex;
		GameObject Note;
		int lines = 15;
		string[] explan=new string[Masters.Bullets_text.Length+1];
		//文章整形
		void Start ()
		{
		Note =gameObject.transform.parent.gameObject;
		cild = gameObject.transform.FindChild ("Icon").gameObject;
				GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", new Vector2 (0.0625f, 0.0625f));
				cild.GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", new Vector2 (0.0625f, 0.0625f));
		// Builds each ball's description from a bold name in column 0, then column 1 split at '/'
		// with each piece on its own line. For example, "a/b" gives "a\nb\n".
		for (int i = 1; i < Masters.Bullets_text.GetLength (0); i ++) {
			string body = null;
			string[] parts = Masters.Bullets_text [i, 1].Split ('/');
			for (int j=0;j<parts.Length; j++) {
				body +=parts [j] + '\n';
			}
			explan [i] = "<b>" + Masters.Bullets_text [i, 0] + "</b>" +'\n' + body;
				}
				// These are the locked defaults: no clicks, the first icon tile, and the
				// unselected frame (13 × 0.0625 = 0.8125, the same row that change uses).
				gameObject.GetComponent<Collider> ().enabled = false;
				cild.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0, 0.0625f * lines));
				GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.4375f, 13*0.0625f));
				if (Masters.Settings.Bullets [Bullet_No] == 1) {
						Note.SendMessage("Call",0.5f);
						StartCoroutine ("NewGet");
				}
				
				if (Masters.Settings.Bullets [Bullet_No] >= 2) {
						gameObject.GetComponent<Collider> ().enabled = true;
						cild.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.0625f * Bullet_No, 0.0625f * lines));
						if (Masters.Settings.SetBullet == Bullet_No) {
								gameObject.GetComponent<Collider> ().enabled = false;
								tex.GetComponent<TextMesh> ().text = explan [Bullet_No];
								GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.375f, 0.8125f));
						}
				}
		}
		IEnumerator NewGet(){
		yield return new WaitForSeconds(1f);
		GetComponent<AudioSource>().PlayOneShot(fanf_sound);
		yield return new WaitForSeconds(0.75f);
		
		Vector3 ppos = new Vector3(transform.position.x,transform.position.y+1,transform.position.z);
		Instantiate(Resources.Load("star_particle"),ppos,transform.rotation);
		GetComponent<AudioSource>().PlayOneShot(Get_sound);
		yield return new WaitForSeconds(0.2f);
		// About 1.95 s after Start, the slot becomes clickable and is stored as 2.
		gameObject.GetComponent<Collider>().enabled=true;
		cild.GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(0.0625f*Bullet_No,0.0625f*lines));
		Masters.Settings.Bullets [Bullet_No] =2;
				yield return new WaitForSeconds(1f);
		}
		void OnMouseUp ()
		{
				// SetBullet must be updated before the old slot's change runs, so that slot sees
				// it is no longer selected.
				string selObj = "Get_Bulle" + Masters.Settings.SetBullet;
				GameObject selcs = GameObject.Find (selObj);
				Masters.Settings.Bullets [Bullet_No] = 3;
				Masters.Settings.SetBullet = Bullet_No;
				selcs.SendMessage ("change");
				GetComponent<AudioSource> ().Play ();
				change ();
				SendObj.SendMessage ("ReSets");
		}

		void change ()
		{
				// The selected slot takes no clicks and shows its description.
				if (Masters.Settings.SetBullet == Bullet_No) {
						gameObject.GetComponent<Collider> ().enabled = false;
						tex.GetComponent<TextMesh> ().text = explan [Bullet_No];
						GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.375f, 0.8125f));
				} else {
						gameObject.GetComponent<Collider> ().enabled = true;
						GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.4375f, 0.8125f));
				}
		}
}
