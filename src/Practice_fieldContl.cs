/*
 * Runs a practice field with the same intro, firing and give-up flow as the stage controller, but
 * with no enemies, medals or bonuses. Awake parses the bullet count without a null check and loads
 * the cannon scene additively. After the intro, the round ends 2.5 s after the last bullet:
 * checker sets Masters.isFaul and check_faul turns that into gamefaul. Both endings pass
 * 'isPractice' to the title UI and finish in end, which makes StageProgress at least 1, saves and
 * loads map_A. Coroutines are addressed by string name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Practice_fieldContl : MonoBehaviour
{
	GameObject fade;
	GameObject bulletsUI;
	GameObject Option;
	GameObject OptionBody;
    GameObject titleUI;
    /// <summary>
    /// Assigned in the Inspector; shown once play starts and hidden by HidenUIs.
    /// </summary>
    public GameObject onoff;
    Text scores;
	Camera Main_CAM;
	Camera Sub_CAM;
	GameObject fire;

	public AudioClip clear_sound;
    public AudioClip great_sound;
    public AudioClip Failure_sound;
    public AudioClip Start_sound;
    public AudioClip medal_sound;
	public AudioClip ambient_sound;

	int Bullet_size = 10;//残りバレット

	bool touchStarted; // Whether the touch has started on the object.
	bool touchEnded; // Whether the touch has ended on the object.
	void Awake()
	{
		fade = GameObject.Find("Black");
		bulletsUI = GameObject.Find("bulletsUI");
		scores = GameObject.Find("Scores").GetComponent<Text>();
		Option = GameObject.Find("Option");
		OptionBody = GameObject.Find("Call_Options");
		titleUI = GameObject.Find("Call_title");
        // Stage_text column 2 for the current stage must hold an integer here, because a null or
        // non-numeric value makes Parse throw.
        Bullet_size = int.Parse(Masters.Stage_text[Masters.Stage_Number, 2]);

		SceneManager.LoadScene ("cannon_" + Masters.Settings.SetCannon, LoadSceneMode.Additive);


		HidenUIs();
	}

	void HidenUIs()
	{
		//スコア
		scores.enabled = false;
		//オプション
		onoff.SetActive(false);
		Option.SendMessage ("hiden");
	}


	void resetSettings(){//ステージクリアまたはゲームオーバー時に呼び出す
		//ゲームオブジェクトの変数初期化
		Masters.isScore = 0;//スコアは毎回リセット
		Masters.isFaul = false;//失敗フラグ
		Masters.StageClear = false;//クリアフラグ
		Masters.stop_fire = false;
		Masters.Menu = false;
	}

	//=========================スタート時起動メソッド===================
	void Start()
	{
		//始まりは必ずここから始まります。

		resetSettings();
		//重力設定
		Physics.gravity = new Vector3(0f, -14.1f, 0f);
		//音調整
		var mix = Resources.Load("alls") as AudioMixer;
		GetComponent<AudioSource>().outputAudioMixerGroup = mix.FindMatchingGroups("SE")[0];
		//カメラ設定
		Main_CAM = GameObject.FindWithTag ("MainCamera").GetComponent<Camera> ();
		Sub_CAM = GameObject.Find ("Sub_Camera").GetComponent<Camera> ();

		this.fire = GameObject.Find ("fire");//撃つ前の基準取得
		bulletsUI.SendMessage ("setBullets", Bullet_size);//弾数UI生成

		// titles switches cameras before its first wait, so that happens before 'titleMode' is
		// sent.
		StartCoroutine ("titles");
		titleUI.SendMessage ("titleMode", Masters.Stage_Number);
		Masters.area_A.play [Masters.Stage_Number]++;
	}

	//弾数カウント管理
	void Del_bullet()
	{
		Bullet_size--;
		bulletsUI.SendMessage ("moveBullets", Bullet_size);
	}

	//============= 描画直前に呼ばれる関数============================
	IEnumerator BulletCounts()
	{
		// Fires on mouse release, a finished tap on the 'overs' layer, or a held Space key, at
		// most once per second until the bullets run out.
		while (Bullet_size > 0) {

			bool isCannon = false;
			CheckTouch();

			if (Input.GetMouseButtonUp (0) || ((touchEnded==true) && (touchStarted==false)))
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hits;
				//Cannonカテゴリのみ有効
				Physics.Raycast (ray, out hits, 12, 1 << LayerMask.NameToLayer("overs"));
				if (hits.collider)
				{
					isCannon = true;
				}
			}


			if (Input.GetKey (KeyCode.Space) || isCannon == true)
			{
				//発射ロック中以外スペースキーで弾発射
				if ((Masters.Menu == false)&& (Bullet_size>0)) {
					fire.SendMessage ("fires");//発射
					Del_bullet ();//弾カウント
					yield return new WaitForSeconds (1.0F);
				}
			}
			if(Masters.stop_fire){
				// Each time stop_fire is seen, the GodHand scene is added before the 4-second
				// pause.
				SceneManager.LoadScene ("GodHand", LoadSceneMode.Additive);
				yield return new WaitForSeconds (4f);
				Masters.stop_fire = false;
			}
			yield return null;
		}
	}

	IEnumerator titles()
	{
		Sub_CAM.enabled = true;
		Main_CAM.enabled = false;
		GetComponent<AudioSource>().PlayOneShot(Start_sound);//レディー音
		// Gameplay starts 0.5 s before the start sound finishes.
		yield return new WaitForSeconds (Start_sound.length-0.5f);

		Sub_CAM.enabled = false;
		Main_CAM.enabled = true;
		StartCoroutine ("BulletCounts");
		StartCoroutine("checker");
		StartCoroutine("setScore");
		StartCoroutine ("check_faul");
        amb_sound ();
        titleUI.SetActive (false);
		onoff.SetActive(true);
		// Sends 'swt' and 'switchs' where the stage controller sends 'here'.
		Option.SendMessage("swt");
		OptionBody.SendMessage ("switchs");

	}

	IEnumerator check_faul(){//ゲームオブジェクトチェッカー

		while (true) {
			if (Masters.isFaul) {
				StopCoroutine ("checker");
				StartCoroutine("gamefaul");
				break;
			}
			yield return null;
		}

	}


	IEnumerator setScore()
	{
		Masters.isScore = 0;
		scores.enabled = true;
		scores.text = "SCORE " + Masters.isScore;
		while (true)
		{
			scores.text = "SCORE " + Masters.isScore;
			yield return null;
		}
	}



	void amb_sound ()
	{
		GameObject skydome = GameObject.Find ("SkyDome_pre");
		skydome.GetComponent<AudioSource> ().clip = ambient_sound;
		skydome.GetComponent<AudioSource> ().Play ();
		
	}

	/// <summary>
	/// Running out of bullets is the only ending this loop produces. 2.5 s after Bullet_size
	/// reaches 0 it sets isFaul, and check_faul then starts gamefaul.
	/// </summary>
	IEnumerator checker()
	{

		while (!Masters.isFaul)
		{
			//残弾０で一定時間後に終了
			if (Bullet_size == 0)
			{
				yield return new WaitForSeconds (2.5f);
				Masters.isFaul = true;
			}
			yield return null;
		}
	}

	IEnumerator gamefaul()
	{//ショット失敗時演出

		//初期化
		Option.SendMessage ("hiden");
		OptionBody.SendMessage ("hiden");
		fire.SendMessage ("ready");
		StopCoroutine("setScore");
		titleUI.SetActive(true);
		titleUI.SendMessage("faulMode", "isPractice");
		
		yield return new WaitForSeconds(2f);
		StartCoroutine("end");

	}

	public void GiveUp(string mode){
		//途中リタイアならこっち
		StartCoroutine ("give", mode);
		StopCoroutine("checker");
		StopCoroutine("BulletCounts");
	}

	/// <summary>
	/// Plays no failure sound, and the title UI gets 'isPractice' whatever mode GiveUp received.
	/// </summary>
	IEnumerator give(string mode){//ギブアップ時演出


		Option.SendMessage ("hiden");
		OptionBody.SendMessage ("hiden");
		fire.SendMessage ("ready");
		//ゲームオブジェクトの動き停止
		StopCoroutine("setScore");

		yield return new WaitForSeconds(0.5f);
		titleUI.SetActive(true);
		titleUI.SendMessage("faulMode", "isPractice");
		yield return new WaitForSeconds(2f);
		StartCoroutine("end");
	}

	IEnumerator end(){//ゲーム終了時

		resetSettings ();
		// Leaving practice unlocks stage 1 when progress is still 0.
		if (Masters.area_A.StageProgress == 0) {
			Masters.area_A.StageProgress = 1;
		}

		Masters.BonusStage = false;

		HidenUIs ();
		titleUI.SetActive (false);
		fade.SendMessage("IN");
		Masters.allSave();//セーブ
		yield return new WaitForSeconds (fade.GetComponent<Fade>().In_time);

		SceneManager.LoadScene ("map_A");

	}
	/// <summary>
	/// Reads the first touch only. A begun or moved touch that ends sets touchEnded for that frame,
	/// and both flags clear once no touches remain.
	/// </summary>
	void CheckTouch()
	{
		if (Input.touchCount > 0) // If there are one or multiple touches
		{
			var touch = Input.GetTouch(0); // Let's consider the first touch

			if (touch.phase == TouchPhase.Began) // If the touch began on the object
			{
				touchStarted = true; // Then we record it
				touchEnded = false;
			}

			if (touch.phase == TouchPhase.Moved) // If the touch is moving
			{
				touchStarted = true;
				touchEnded = false;
			}

			if ((touch.phase == TouchPhase.Ended) && (touchStarted == true)) // If the touch has ended
			{
				touchEnded = true; // Then, we finish the touch action
				touchStarted = false;
			}
		}
		else
		{
			touchStarted = false;
			touchEnded = false;
		}
	}

}
