/*
 * Controls an enemy that reacts to a bullet entering its trigger by drinking it if it is low or
 * jumping toward it if it is high, then stays invincible for 2.3 s. While it is invincible,
 * animSet turns off the Radar collider and OnCollisionEnter ignores hits. Otherwise, impacts above
 * speed 4 reduce HP. Each explosions call, forwarded by Enemy_Bodys, removes a third of maxHP and
 * either starts Deads or releases a bomb_soul at the Radar. Deads runs once because isDead is
 * checked and set inside it, and Masters.isFaul prevents scoring and the death effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class Enemy2 : MonoBehaviour { //弾に反応して飲む・ジャンプする敵

	private float maxHP; //最大HP
	public float HP = 4; 
	public int Sco = 810;
	public AudioClip death_agony;
	public AudioClip atk_SE;
	private bool invinsible; //無敵状態の判定
	public GameObject myEnemy;
	public GameObject body_color;
	public GameObject Radar; //自身の正面のオブジェクト
	private float bulletSpeed; //ぶつかった弾の速さ
	public GameObject dead_soul;
	public GameObject bomb_soul;
	private bool isDead;
	public GameObject bomb_sound;
	private Animator anim;

	void Start () {
		invinsible = false;
		isDead = false;
		maxHP = HP;

		AudioMixer Mixer = Resources.Load ("alls") as AudioMixer;
		GetComponent<AudioSource> ().outputAudioMixerGroup = Mixer.FindMatchingGroups ("SE")[0];

		anim = myEnemy.GetComponent <Animator> ();

		StartCoroutine ("animSet");
	}

	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Bullets" && !invinsible) {
			bulletSpeed = col.GetComponent<Rigidbody> ().velocity.magnitude; //ぶつかった弾の速さを得る
			Vector3 offset = col.transform.position - transform.position; //自身とぶつかった弾との高さの差

			// A bullet less than 1.5 units above this object's origin is drunk; one at 1.5 or
			// higher causes a jump.
			if (offset.y < 1.5f) { 
				StartCoroutine ("drink", col.transform.position);
			} else {
				StartCoroutine ("jumps", col.transform.position);
			}
		}
	}

	IEnumerator jumps(Vector3 target) {
		invinsible = true; //無敵状態にする
		// Faster bullets give shorter jumps: a bullet at speed 24 makes the vertical move last 0.5
		// s.
		float jumpTime = 12f / bulletSpeed;
		anim.SetTrigger ("isJump"); //アニメーターの操作
		// Only y is moved, to 1 unit below the bullet's position.
		iTween.MoveTo(gameObject, iTween.Hash("y", target.y - 1, "time", jumpTime));
		iTween.LookTo (gameObject, new Vector3 (target.x, transform.position.y, target.z), 0.3f);
		yield return new WaitForSeconds (2.3f);
		invinsible = false;
		bulletSpeed = 0;
	}

	IEnumerator drink (Vector3 target) {
		invinsible = true;
		anim.SetTrigger ("isDrink");
		iTween.LookTo (gameObject, new Vector3 (target.x, transform.position.y, target.z), 0.3f);
		yield return new WaitForSeconds (2.3f);
		invinsible = false;
	}

	IEnumerator animSet() {
		while (!isDead) {
			if (GetComponent<Rigidbody> ().velocity.magnitude < 1) { //自身の速さが1未満の場合を条件
				anim.SetTrigger ("isIdle");
			} else if (GetComponent<Rigidbody> ().velocity.magnitude > 1) {
				anim.SetTrigger ("isPanic");
			}

			// The Radar collider is on only while the enemy is not invincible, checked again every
			// frame until isDead ends the loop.
			if (invinsible == false) { 
				Radar.GetComponent<Collider> ().enabled = true; 
			} else {
				Radar.GetComponent<Collider> ().enabled = false;
			}
			yield return null;
		}
	}

	void OnCollisionEnter (Collision c) {
		
		if (!invinsible && !isDead) {

			Masters.isScore += 70;

			if (c.relativeVelocity.magnitude > 4) {
				AudioSource.PlayClipAtPoint (atk_SE, transform.position);
				HP -= c.relativeVelocity.magnitude;
			}

			if (0 > HP || c.gameObject.tag == "deads") {
				invinsible = true;
				StopAllCoroutines ();
				if (!Masters.isFaul) {
					StartCoroutine ("Deads");
				}
			} else if (HP > 0 && HP < maxHP * 0.5f) {
				body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.5f, 0));
				body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_BumpMap", new Vector2 (0.5f, 0));
			}
		}
	}

	/// <summary>
	/// Waits one frame, then sets invincibility and the isBomb trigger.
	/// </summary>
	IEnumerator bomb(Vector3 pos) {
		yield return null;
		invinsible = true;
		anim.SetTrigger ("isBomb");
	}

	IEnumerator explosions() {

		// The sound object is parented 1.5 units up and 0.5 back in local space, so it moves with
		// the enemy.
		GameObject sound = Instantiate (bomb_sound);
		sound.transform.parent = gameObject.transform;
		sound.transform.localPosition = new Vector3(0, 1.5f, -0.5f);

		yield return new WaitForSeconds (0.1f);
		// With maxHP 4, each call removes about 1.33. The first leaves about 2.67; the second
		// leaves about 1.33, below half, so the body takes the wounded texture offset.
		HP -= (maxHP / 3);
		if (!Masters.isFaul) {
			// Both outcomes wait 1 s before Deads starts or the bomb_soul appears at the Radar's
			// position.
			if (0 >= HP) {
				if (!Masters.isFaul) {
					yield return new WaitForSeconds (1f);
					StartCoroutine ("Deads");
				}
			} else if (HP > 0) {
				yield return new WaitForSeconds (1f);
				GameObject bomSoul = Instantiate (bomb_soul);
				bomSoul.transform.position = Radar.transform.position;

				if (HP < maxHP * 0.5f) {
					body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.5f, 0));
					body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_BumpMap", new Vector2 (0.5f, 0));
				}
			}
		}
	}

	IEnumerator Deads() {
		// Setting isDead makes any later call return at once and also ends the animSet loop.
		if (!Masters.isFaul && !isDead) {
			isDead = true;
			Radar.GetComponent<Collider> ().enabled = false;
			Masters.isScore += Sco;
			anim.SetTrigger ("isDead");

			body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0, 0.5f));
			body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_BumpMap", new Vector2(0, 0.5f));
			AudioSource.PlayClipAtPoint (death_agony, transform.position);
			iTween.ScaleTo (gameObject, new Vector3 (0.85f, 0.7f, 0.85f), 3);
			yield return new WaitForSeconds (0.8f);
			Instantiate (dead_soul, new Vector3 (transform.position.x, transform.position.y + 1.5f, transform.position.z), dead_soul.transform.rotation);
			Destroy (gameObject, 0.2f);
		}
	}
}
