/*
 * Drives one fired ball from launch to removal. Start reads the ball's stats from the
 * Masters.Bullets_text row chosen by Masters.Settings.SetBullet and two cannon stats from
 * Masters.Cannons_text, then sets size and mass and launches the ball with a single AddForce. Fire
 * runs the lifetime behaviour for the ball type and always ends by spawning poff and destroying
 * the ball. Meanwhile, OnCollisionEnter adds score and applies on-hit effects. SetBullet selects
 * every special case, and cannon 6 also changes lifetime and power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
		private AudioSource Se;
		public GameObject poff;
		private Vector2 Offsets;
		public AudioClip pita;
		private float pow;
		private float acc;
		private float weight;
		private float scale;
		private float life;
		private float C_Acc;
		private float C_Pow;

		void Start ()
		{
				//ステータスを読み込む
				pow = float.Parse (Masters.Bullets_text [Masters.Settings.SetBullet, 0]);
				weight = float.Parse (Masters.Bullets_text [Masters.Settings.SetBullet, 1]);
				scale = float.Parse (Masters.Bullets_text [Masters.Settings.SetBullet, 2]);
				life = float.Parse (Masters.Bullets_text [Masters.Settings.SetBullet, 3]);
				acc = float.Parse (Masters.Bullets_text [Masters.Settings.SetBullet, 4]);
				C_Pow = float.Parse (Masters.Cannons_text [Masters.Settings.SetCannon, 0]);
				C_Acc = float.Parse (Masters.Cannons_text [Masters.Settings.SetCannon, 3]);
				//ボールの種類ごとの画像のオフセット設定
				BulletsFace ();
				Se = GetComponent<AudioSource> ();
				//サイズを小さく
				transform.localScale = new Vector3 (scale, scale, scale);
				GetComponent<Rigidbody> ().useGravity = true;
				GetComponent<Rigidbody> ().mass = weight;
				//左右の精度の計算
				float allacc = C_Acc + acc;
				if (allacc < 0)
						allacc = 0;
				float spread = Random.Range (-allacc, allacc);
				//大砲に依存するボールの効果
				if (Masters.Settings.SetCannon == 6) {
						life ++;
						if (transform.eulerAngles.z < 40)
								C_Pow *= (1 + (40 - transform.eulerAngles.z) / 80);
				}
				if (Masters.Settings.SetBullet == 7) {
						poff = Resources.Load ("Bullet_Explosion")as GameObject;
				}
				// The random spread scales the forward axis that is added to up, so it tilts the
				// shot sideways. Strength is pow times C_Pow.
				GetComponent<Rigidbody> ().AddForce ((this.transform.up + this.transform.forward * spread) * (pow * C_Pow));
				gameObject.tag = "Bullets";
				//生命体力のコルーチンスタート
				StartCoroutine ("Fire");
		}
		void OnCollisionEnter(Collision c)
		{
				Masters.isScore += 110;
				// The hit sound needs a relative speed above 5, so resting contacts stay quiet.
				// The bomb plays its own sound below.
				if (c.relativeVelocity.magnitude > 5f && Masters.Settings.SetBullet != 7) {
						Se.Play ();
				}
				//Superballの効果
				if (Masters.Settings.SetBullet == 3) {
						if (c.gameObject.tag == "blocks" || c.gameObject.tag == "clack" || c.gameObject.tag == "Items" || c.gameObject.tag == "Enemys") {
								// This pushes the hit body straight away from the ball with 1000 ×
								// 5 = 5000 force, or 15000 for ball 4.
								Vector3 f = (c.transform.position - this.transform.position).normalized * 1000;
								c.rigidbody.AddForce (f * 5);	
						}
				}
				//Hper Superballの効果
				if (Masters.Settings.SetBullet == 4) {
						if (c.gameObject.tag == "blocks" || c.gameObject.tag == "clack" || c.gameObject.tag == "Items" || c.gameObject.tag == "Enemys") {
								Vector3 f = (c.transform.position - this.transform.position).normalized * 1000;
								c.rigidbody.AddForce (f * 15);	
						}
				}
				//爆弾の効果
				if (Masters.Settings.SetBullet == 7 && c.gameObject.tag != "deads") {
						// The bomb welds itself to the first Rigidbody it touches. The
						// existing-joint check keeps it to one joint, and that joint yields at 500
						// force or torque.
						if (c.gameObject.GetComponent<Rigidbody> () && !this.gameObject.GetComponent<FixedJoint> ()) {
								this.gameObject.AddComponent<FixedJoint> ();
								this.GetComponent<FixedJoint> ().breakForce = 500;
								this.GetComponent<FixedJoint> ().breakTorque = 500;
								this.GetComponent<FixedJoint> ().connectedBody = c.gameObject.GetComponent<Rigidbody> ();

						}
						Se.PlayOneShot (pita);
				}
				
		}

		IEnumerator Fire ()
		{
				//小石の効果
				if (Masters.Settings.SetBullet == 5) {
						yield return new WaitForSeconds (life);
						for (int i = 0; i < 8; i ++) {
								float X = Random.Range (-1f, 1f);
								float Y = Random.Range (-0.5f, 0.5f);
								if (transform.localPosition.y + Y < 0.5f) {
										Y = 0;
								}
								float Z = Random.Range (-1f, 1f);
								GetComponent<Rigidbody> ().isKinematic = true;
								iTween.MoveTo (this.gameObject, iTween.Hash ("x", this.transform.localPosition.x + X, "y", this.transform.localPosition.y + Y, "z", this.transform.localPosition.z + Z, "time", 0.05f, "islocal", true));
								yield return new WaitForSeconds (0.05f);
						}
						GetComponent<Rigidbody> ().isKinematic = false;
						yield return new WaitForSeconds (0.5f);
				} else if (Masters.Settings.SetBullet == 6) {
						//プラキャンの効果
						float anti_gra = 0;
						float hight = transform.position.y;
						GameObject po_light = new GameObject ("po_light");
						po_light.transform.parent = this.gameObject.transform;
						po_light.transform.localPosition = Vector3.zero;
						po_light.AddComponent<Light> ();
						po_light.GetComponent<Light> ().type = LightType.Point;
						po_light.GetComponent<Light> ().color = Color.yellow;
						while (anti_gra < life) {
								if (hight > transform.position.y) {
										anti_gra += Time.deltaTime;
				
										GetComponent<Rigidbody> ().AddForce (Vector3.up * 1.5f);
								} else
										hight = transform.position.y;
								yield return null;
						}
				}else if (Masters.Settings.SetBullet == 7) {
						//爆弾
						yield return new WaitForSeconds (life);
						// The bomb, after its life, first sends crush_brock to a Block1 it is
						// welded to. Every Rigidbody within radius 3 then gets a 3600 explosion
						// force that fades to zero at 2.5, and "blocks" or "clack" objects with
						// Block1 also get V_clacks.
						Collider[] hits = Physics.OverlapSphere (transform.position, 3);
						if (GetComponent<FixedJoint> () && GetComponent<FixedJoint> ().connectedBody && GetComponent<FixedJoint> ().connectedBody.gameObject.GetComponent<Block1> ()) {
								GetComponent<FixedJoint> ().connectedBody.gameObject.SendMessage ("crush_brock");
						}
						for (int i = 0; i < hits.Length; i ++) {
								if (hits [i].gameObject.GetComponent<Rigidbody> ()) {
										hits [i].gameObject.GetComponent<Rigidbody> ().AddExplosionForce (3600, transform.position, 2.5f, 1.0f);
										if (hits [i].gameObject.tag == "blocks" || hits [i].gameObject.tag == "clack") {
												if (hits [i].gameObject.GetComponent<Block1> ()) {
														hits [i].gameObject.SendMessage ("V_clacks");
												}
										}
								}
						}
				} else {
						yield return new WaitForSeconds (life);
				}
				// Every type ends here.
				Instantiate (poff, transform.position, poff.transform.rotation);
		
				Destroy (gameObject);
		}

		void BulletsFace ()
		{
				// This picks a tile in a 4-column atlas from the ball number minus one. Ball 6
				// gives index 5, which is column 1 and row 1, so the offset is (0.25, -0.25).
				int Rows = (Masters.Settings.SetBullet - 1) / 4;
				Offsets = new Vector2 ((Masters.Settings.SetBullet - 1) % 4 * 0.25f, Rows * -0.25f);
				GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", Offsets);
				//Superballの色を変更
				if (Masters.Settings.SetBullet == 4) {
						gameObject.GetComponent<Renderer> ().material.color = new Color (0.549019635f, 0.549019635f, 0.549019635f);
						gameObject.GetComponent<Collider> ().material = Resources.Load ("Material/superball") as PhysicMaterial;
				}
				//プラキャンの色を変更
			if (Masters.Settings.SetBullet == 6) {
						gameObject.GetComponent<Renderer> ().material.color = new Color (0.713725507f, 0.713725507f, 0.423529387f);
				}
		}
}
