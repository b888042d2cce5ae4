/*
 * Shows one stage on the map and starts it when tapped. Start picks the icon tile from the medal
 * count and hides stages beyond Masters.area_A.StageProgress. A stage reached for the first time
 * has its flag set and is revealed 0.5 s later with a Bullet_bomb spawn, so this happens only
 * once. A tap stores the stage number and swaps scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;

public class Map_Icon : MonoBehaviour
{
	public int StageNo;
	public bool isFast;
	string GoStage;
	public GameObject guard;

		public string ST_name="敵ヲ殲滅セヨ!";//ミッションをここに書く（定型文）
		public int B_size = 4;//使えるボールの大きさ（ゲージ長さ、３～５）
		public float medal_time = 20;//ステージで使える時間
		public Vector2 limits = new Vector2 (-1, -1);//メダルの制限Lv
	void Start ()
	{
		int medals=     Masters.area_A.medal[StageNo];
		GoStage = "stage" + StageNo;
		//画像とフラッグをメダルの獲得状況に応じて変更する。（フラッグはステージ進行状況に関連）
		GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", new Vector2 (0.0625f, 0.0625f));
		// The medal count picks the column, so 2 medals give an x offset of 0.25.
		GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (0.0625f * (2 + medals), -0.0625f * 3));
		if (Masters.area_A.StageProgress < StageNo) {
				GetComponent<Renderer> ().enabled = false;
				gameObject.GetComponent<Collider> ().enabled = false;
		} else if (Masters.area_A.flag [StageNo] == 0) {
						GetComponent<Renderer> ().enabled = false;
						gameObject.GetComponent<Collider> ().enabled = false;
						Masters.area_A.flag [StageNo] = 1;
					StartCoroutine ("OpenStage");
		}
	}

	IEnumerator OpenStage ()
	{
		yield return new WaitForSeconds (0.5f);
		Instantiate (Resources.Load ("Bullet_bomb"), transform.position, transform.rotation);
		GetComponent<Renderer> ().enabled = true;
		gameObject.GetComponent<Collider> ().enabled = true;
	}

	void OnMouseUp ()
	{
		StartCoroutine ("ItsPlay");
				//1km圏外を誤タップ対策でふさぐ
					guard.GetComponent<Collider>().enabled=true;
	}

	IEnumerator ItsPlay ()
	{
			if(Masters.area_A.score[StageNo]>0){
			ST_name=ST_name+"\n<size=34>HIGH SCORE "+Masters.area_A.score[StageNo]+"</size>";
			}
		GetComponent<AudioSource> ().Play ();
    	// The collider is turned off so a second tap can't start another load.
    	gameObject.GetComponent<Collider> ().enabled = false;
    	//渡すのはステージ番号だけ
		Masters.Stage_Number = StageNo;
		Masters.isFaul = false;
    	// BlackOut covers the screen for 1.5 s. The stage load without Additive replaces it, and
    	// FadeIN is then layered on top.
    	SceneManager.LoadScene("BlackOut",LoadSceneMode.Additive);
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(GoStage);
        SceneManager.LoadScene("FadeIN",LoadSceneMode.Additive);
    }
}
