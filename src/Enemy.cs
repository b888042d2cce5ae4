/*
 * Drives an enemy that takes damage from hard impacts, adds score on every collision or trigger
 * contact and plays a one-time death sequence. animSet sets the idle or panic trigger every frame
 * from the Rigidbody speed. The collision and trigger handlers lower HP, tint the body when it is
 * wounded, and start Deads once, guarded by the counter i. StopAllCoroutines halts animSet before
 * death, and Masters.isFaul blocks both the score award and the death effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class Enemy : MonoBehaviour { //敵オブジェクトにアタッチ。Rideがtrueならタグを"Riders"にする

	public bool Ride;
	public float HP = 4; //敵の体力
	public int Sco = 510; //倒した時のスコア
	private float maxHP; //敵の最大HP（調整用で使う）
	private AudioSource death_agony; //死ぬ時のSE
	public AudioClip atk_SE; //殴られた時のSE
	private int i; //死亡処理を一回だけにするためのカウンタ
	public GameObject myEnemy; //自身のオブジェクト
	public GameObject body_color; //敵の色用
	public GameObject dead_soul; //倒した時に出る魂？のオブジェクト
	private Animator anim; //自身のアニメーター

	void Start() {
		AudioMixer Mixer = Resources.Load ("alls") as AudioMixer;
		GetComponent<AudioSource> ().outputAudioMixerGroup = Mixer.FindMatchingGroups ("SE")[0];

		maxHP = HP; //HPを記録

		death_agony = gameObject.GetComponent <AudioSource> (); //自身のオーデオを取得
		anim = myEnemy.GetComponent <Animator> (); //アニメーターを設定

		if (Ride) {
			transform.tag = "Riders"; //rideの救済措置
		}

		StartCoroutine ("animSet");
	}

	IEnumerator animSet() {
		while (true) {
			// A speed of exactly 1 matches neither branch, so no trigger is set that frame.
			if (GetComponent<Rigidbody> ().velocity.magnitude < 1) { //自身の速さが1未満なら
				anim.SetTrigger ("isIdle"); //待機状態
			} else if (GetComponent<Rigidbody> ().velocity.magnitude > 1) { //1より大きいなら
				anim.SetTrigger ("isPanic"); //走り状態
			}
			yield return null;
		}
	}

	void OnCollisionEnter (Collision c) {
		Masters.isScore += 40; //スコアの加算処理

		// Only impacts faster than 4 hurt, and the damage equals the impact speed. With HP 10, a
		// hit at 6 leaves 4, which is under half of 10 and switches the body texture to its
		// wounded offset.
		if (c.relativeVelocity.magnitude > 4) { //衝突判定の速さが4より大きい場合を条件
			AudioSource.PlayClipAtPoint (atk_SE, transform.position); //殴られたSEを出す
			HP -= c.relativeVelocity.magnitude; //HPを減らす
		}
			

		// i is raised before Deads can start, so later collisions and triggers skip both branches
		// and the death runs at most once.
		if (0 > HP && i == 0 || c.gameObject.tag == "deads" && i == 0) { //HPが0未満、またはタグのdeadsが付いたものに衝突した場合かつでi=0(一回しか効かない)の場合を条件
			i++; //カウンタを一つ加算
			StopAllCoroutines();
			if (!Masters.isFaul) { //阻止する行為ではない場合
				StartCoroutine ("Deads"); //Deadsコルーチン発動
			}
		} else if (HP > 0 && HP < maxHP * 0.5f && i == 0) { //HPが0より大きい場合、かつ最大HPの50%未満、かつカウンタが0　を条件
			body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.5f, 0)); //自身の色テクスチャのオフセットを分変化
			body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_BumpMap", new Vector2 (0.5f, 0)); //自身の色テクスチャのオフセットを分変化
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
		if (!Masters.isFaul) { //阻止する行為ではない場合を条件
			Masters.isScore += Sco; //自身が持つスコア値を加算する処理
			anim.SetTrigger ("isDead"); //自身のアニメーションの状態を死へ（Animator.Parameter）

			body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0, 0.5f)); //自身のオフセットを分変化
			body_color.GetComponent<Renderer> ().material.SetTextureOffset ("_BumpMap", new Vector2 (0, 0.5f)); //自身のオフセットを分変化
			death_agony.Play (); //死ぬ時のSE用のオーデオを発動
			iTween.ScaleTo (gameObject, new Vector3 (0.75f, 0.5f, 0.75f), 3); //自身を（逐次）拡大が小さくなる
			yield return new WaitForSeconds (0.8f); //0.8秒待つ
			// The soul appears 0.8 s after the shrink begins, and the object is removed 0.2 s
			// later, about 1 s after death starts.
			Instantiate (dead_soul, new Vector3 (transform.position.x, transform.position.y + 1.5f, transform.position.z), dead_soul.transform.rotation); //自身の1.5上の位置に魂のオブジェクトを生成
			Destroy (gameObject, 0.2f); //自身を消す処理（イメージしづらいが指定時間で実行）
		}
	}
}
