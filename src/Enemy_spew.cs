/*
 * Runs an enemy that, after a 6 s delay, turns toward the player's camera and fires spew objects
 * at a fixed frame interval, while taking damage and dying from impacts. Each frame, atk refreshes
 * the facing vector, ShotSpew counts frames, and LookPlayer rotates by rotatePower degrees until
 * the facing lines up. The counter i lets the death sequence start only once, and
 * StopAllCoroutines ends both the attack loop and the animation loop before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_spew : MonoBehaviour {

	public bool Ride;
	public float HP = 4; //敵の体力
	public int Sco = 510;
	public float rotatePower = 6f;
	private float maxHP;
	private AudioSource death_agony;
	public AudioClip atk_SE;
	private int i;
	public GameObject myEnemy;
	public GameObject body_color;
	public GameObject dead_soul;
	private Animator anim;
	private GameObject player; //プレイヤー（メインカメラ）
	private Vector3 enmDirection_forward; //自身の前方の向き方
	private float rotateSpeed;
	public int shotLag; //攻撃時のラグ、クールタイム
	private int shotCnt;
	public GameObject spew;

	void Start() {
		maxHP = HP; //HPを記録
		death_agony = gameObject.GetComponent<AudioSource>(); //自身のオーデオ取得
		anim = myEnemy.GetComponent <Animator> (); //アニメーターの取得
		StartCoroutine ("animSet"); //animSetを実行
		player = GameObject.Find ("Main Camera"); //プレイヤーを名前で取得
		StartCoroutine ("atk");
		shotCnt = 0;
	}

	IEnumerator atk() {
		yield return new WaitForSeconds (6);
		while (true) {
		// For an unskewed transform, the third row of the world-to-local matrix is the local Z
		// axis in world space divided by the Z scale. Normalizing and negating it gives the
		// enemy's world -Z, the direction spews spawn along.
		enmDirection_forward = Vector3.Normalize (-transform.worldToLocalMatrix.GetRow (2));
		ShotSpew ();
			LookPlayer ();
		yield return null;
		}
	}

	void LookPlayer() {
		Vector3 playerDirection_forward = Vector3.Normalize(player.transform.worldToLocalMatrix.GetRow(2)); 
		Vector3 playerDirection_right = Vector3.Normalize(player.transform.worldToLocalMatrix.GetRow(0));
		// dir is 0 to 180 degrees, flipped to 180 to 360 when the dot with the player's right is positive.
		float dir = Mathf.Rad2Deg * Mathf.Acos (Vector3.Dot (enmDirection_forward, playerDirection_forward));
		if (Vector3.Dot (enmDirection_forward, playerDirection_right) > 0) {
			dir = 360 - dir;
		}
		// With rotatePower 6, dir 90 turns the enemy by -6 degrees a frame and dir 270 by +6.
		// Within 12 degrees of 0 or 360, rotateSpeed is 0.
		if (dir <= -rotatePower*2 && Mathf.Abs (dir) > 180 || dir >= rotatePower*2 && Mathf.Abs (dir) <= 180) {
			rotateSpeed = -rotatePower;
		} else if (dir <= -rotatePower*2 && Mathf.Abs (dir) <= 180 || dir >= rotatePower*2 && Mathf.Abs (dir) > 180) {
			rotateSpeed = rotatePower;
		} else {
			rotateSpeed = 0;
		}
		// Rotation is also skipped within rotatePower of 180, so dir 183 holds still. This is
		// where the facing vector points opposite the player's forward.
		if (dir > 180 + rotatePower || dir < 180 - rotatePower) {
			transform.Rotate (0f, rotateSpeed, 0f);
		}
	}

	void ShotSpew() {
		// shotCnt counts frames, so with shotLag 60 a spew appears every 61st frame, 2 units along
		// the facing vector and 1 unit up.
		shotCnt++;
		if (shotCnt > shotLag) {
			Instantiate (spew, transform.position + enmDirection_forward*2 + transform.up, transform.rotation);
			shotCnt = 0;
		}
	}

	IEnumerator animSet() {
		while (true) {
			if (GetComponent<Rigidbody> ().velocity.magnitude < 1) { //自身の速さが1未満なら
				anim.SetTrigger ("isIdle"); //待機状態
			} else if (GetComponent<Rigidbody> ().velocity.magnitude > 1) { //1より大きいなら
				anim.SetTrigger ("isPanic"); //走り状態
			}
			yield return null;
		}
	}

	void OnCollisionEnter (Collision c) {
		Masters.isScore += 40;
		if (c.relativeVelocity.magnitude > 4) {
			AudioSource.PlayClipAtPoint (atk_SE, transform.position);
			HP -= c.relativeVelocity.magnitude;
		}

		if (0 > HP && i == 0 || c.gameObject.tag == "deads" && i == 0) {
			i++;
			StopAllCoroutines ();
			StartCoroutine ("Deads");
		} else if (HP > 0 && HP < maxHP * 0.5f && i == 0) {
			body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.5f, 0));
			body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_BumpMap", new Vector2 (0.5f, 0));
		}
	}

	void OnTriggerEnter(Collider col) {
		Masters.isScore += 300;
		if (col.gameObject.tag == "deads" && i == 0) {
			i++;
			StopAllCoroutines ();
			StartCoroutine ("Deads");
		}
	}

	IEnumerator Deads() {
		anim.SetTrigger ("isDead");

		body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0, 0.5f));
		body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_BumpMap", new Vector2 (0, 0.5f));
		death_agony.Play();
		iTween.ScaleTo(gameObject,new Vector3(0.75f,0.5f,0.75f),3);
		yield return new WaitForSeconds(0.8f);
		// dead_soul appears at the enemy's own position 0.8 s after the shrink starts, and the
		// enemy is removed 0.2 s later.
		Instantiate (dead_soul, transform.position, dead_soul.transform.rotation);
		Destroy (gameObject, 0.2f);
	}
}
