/*
 * Stops each object tagged Bullets that enters the trigger, parents it at this object's origin,
 * plays the attached sound and sends mouse a bomb message with this position. isEating then hides
 * the bullet and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EAT : MonoBehaviour {

	//弾を捕食し、mouseへbombを送るメソッド

	public GameObject mouse;

	void OnTriggerEnter( Collider col) {
		if (col.gameObject.tag == "Bullets") { //タグがBulletsなら以下メソッドを発動
			GetComponent<AudioSource>().Play();
			col.GetComponent<Collider>().enabled = false; //衝突判定を消す
			col.GetComponent<Rigidbody>().velocity = Vector3.zero; //速度を0にする
			col.transform.parent = gameObject.transform; //弾を自身の子にする
			col.transform.localPosition = Vector3.zero; //弾を自身の位置に移動させる

			StartCoroutine("isEating",col.gameObject);
			mouse.SendMessage ("bomb", transform.position);
		}
	}

	//コルーチン：自身のコライダーと弾のレンダラを操作
	IEnumerator isEating(GameObject ball) {
		// The capsule collider stays off for the 1.75 s the bullet lasts: 0.25 s until it is
		// hidden, then 1.5 s until it is destroyed.
		GetComponent<CapsuleCollider>().enabled = false;
		yield return new WaitForSeconds(0.25f);
		ball.GetComponent<Renderer>().enabled = false;
		yield return new WaitForSeconds (1.5f);
		Destroy (ball);
		GetComponent<CapsuleCollider>().enabled = true;
	}
}
