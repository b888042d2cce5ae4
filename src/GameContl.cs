/*
 * Runs one stage of the cannon game. Awake reads the stage's bullet count and clear time from
 * Masters.Stage_text, or switches to test mode when that entry is null, then loads the cannon
 * scene additively and hides the HUD. Start resets the shared Masters flags, applies the
 * difficulty handicap and caches the cameras and block count. It then starts titles, whose intro
 * launches the shooting, checking, scoring and failure-watch coroutines. The round ends in
 * gameclear, gamefaul or give, and each of these hands off to end, which saves and returns to
 * map_A. Coroutines are started and stopped by string name, so renaming one silently breaks those
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GameContl : MonoBehaviour
{
    /// <summary>
    /// Scene objects are looked up by name in Awake and Start, so every one of these names must
    /// exist in the loaded scenes.
    /// </summary>
    GameObject fade;
    GameObject bulletsUI;
    GameObject Option;
    GameObject OptionBody;
    GameObject titleUI;
    GameObject See;
    Image enemy_icon;
    Image item_icon;
    Text enemy_count;
    Text scores;
	GameObject fire;
	GameObject SubCamera;

	public AudioClip clear_sound;
    public AudioClip great_sound;
    public AudioClip Failure_sound;
    public AudioClip Start_sound;
    public AudioClip medal_sound;
	public AudioClip ambient_sound;

	Camera Main_CAM;
	Camera Sub_CAM;

    public GameObject SubCamTar;

	/// <summary>
	/// Count of objects tagged 'blocks' taken in Start, before any shot. gameclear compares later
	/// counts against it for the block medals and bonuses.
	/// </summary>
	int block_cunt;//ブロックの最大数
	/// <summary>
	/// checker adds each frame's time here once play begins, and gameclear compares the total with
	/// Clear_Time.
	/// </summary>
	float timer = 0f;//プレイ時間
	/// <summary>
	/// Grows only while Bullet_size is 0 and is never reset, so it measures time since the last
	/// bullet was fired.
	/// </summary>
	float limitTime = 0f;//停滞時間
	int Bullet_size = 10;//残りバレット
	float Clear_Time = 20f;//クリアタイム計測開始時間
    public GameObject Boss;
    bool touchStarted; // Whether the touch has started on the object.
    bool touchEnded; // Whether the touch has ended on the object.
    bool testMode = false;
	void Awake()
	{
		fade = GameObject.Find("Black");
		bulletsUI = GameObject.Find("bulletsUI");
		See = GameObject.Find("see");
		scores = GameObject.Find("Scores").GetComponent<Text>();
		enemy_count = GameObject.Find("enemCount").GetComponent<Text>();
		enemy_icon = GameObject.Find("enem-icon").GetComponent<Image>();
		item_icon = GameObject.Find("get item").GetComponent<Image>();
		Option = GameObject.Find("Option");
		OptionBody = GameObject.Find("Call_Options");
		titleUI = GameObject.Find("Call_title");
        // A null bullet entry marks test mode. That path skips both the parsing and the cannon
        // scene load, leaving the setup to testSet.
        if (Masters.Stage_text[Masters.Stage_Number, 2] == null) {
            testMode = true;
            Debug.Log("test mode");
        }
        else {
            Bullet_size = int.Parse(Masters.Stage_text[Masters.Stage_Number, 2]);
            Clear_Time = float.Parse(Masters.Stage_text[Masters.Stage_Number, 3]);
            SceneManager.LoadScene("cannon_" + Masters.Settings.SetCannon, LoadSceneMode.Additive);
        }
				
		HidenUIs();
	}

	void HidenUIs()
	{
		//敵キャラカウント
		enemy_count.enabled = false;
		enemy_icon.enabled = false;
		See.SetActive(false);

		if (!Masters.StageClear)
		{//アイテムゲット
			this.item_icon.enabled = false;
		}
		//スコア
		scores.enabled = false;
		//オプション
		Option.SendMessage ("hiden");
	}


	/// <summary>
	/// Called first in Start and first in end, so every round both begins and leaves with score 0
	/// and the fail, clear, stop-fire and menu flags all false.
	/// </summary>
	void resetSettings(){//ステージクリアまたはゲームオーバー時に呼び出す
		//ゲームオブジェクトの変数初期化
		Masters.isScore = 0;//スコアは毎回リセット
		Masters.heighting = 0;//オブジェクト落下基準
		Masters.isFaul = false;//失敗フラグ
		Masters.StageClear = false;//クリアフラグ
		Masters.stop_fire = false;
		Masters.Menu = false;
	}

	//=========================スタート時起動メソッド===================
	void Start()
	{
		//始まりは必ずここから始まります。
		if (testMode) {StartCoroutine("testSet");}
        resetSettings();

		//重力設定
		Physics.gravity = new Vector3(0f, -14.1f, 0f);
		//音調整
		var mix = Resources.Load("alls") as AudioMixer;
		// Routes this object's one-shot sounds through the first group named 'SE' in the 'alls'
		// mixer resource.
		GetComponent<AudioSource>().outputAudioMixerGroup = mix.FindMatchingGroups("SE")[0];

		//難易度を弾数ハンデに当てはめる
		if (Bullet_size>2&&Masters.Settings.SetBullet==5) {
			Bullet_size=Bullet_size-1;
			}
		if (Bullet_size>3&&Masters.Settings.SetBullet==7) {
			Bullet_size=Bullet_size-1;
			}
		

		//カメラ設定
		SubCamera = GameObject.Find ("Sub_Camera");
		Main_CAM = GameObject.FindWithTag ("MainCamera").GetComponent<Camera> ();
		Sub_CAM = GameObject.Find ("Sub_Camera").GetComponent<Camera> ();

		//ブロック最大数取得
		var blocks = GameObject.FindGameObjectsWithTag ("blocks");
		block_cunt = blocks.Length;

		this.fire = GameObject.Find ("fire");//撃つ前の基準取得
		// Builds the bullet display from the count after the handicap.
		bulletsUI.SendMessage ("setBullets", Bullet_size);//弾数UI生成

        // titles switches cameras before its first wait, and only then does the title UI get
        // 'titleMode'.
        StartCoroutine ("titles");
		titleUI.SendMessage ("titleMode", Masters.Stage_Number);
        //play回数++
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
		// Polls input each frame while bullets remain. A shot costs one bullet and then waits 1
		// second, so shots are at least 1 second apart. The loop exits at 0 bullets, and from then
		// on checker's stillness test decides the round.
		while (Bullet_size>0) {

			bool isCannon = false;
			CheckTouch();

			// A mouse release, or a tap that CheckTouch has just marked as ended, casts a ray of
			// length 12 against the 'overs' layer only. Any hit counts as pressing the cannon.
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


			// Space is read with GetKey, so holding it fires one shot per second.
			if (Input.GetKey (KeyCode.Space) || isCannon == true)
			{
				//発射ロック中以外スペースキーで弾発射
				if ((Masters.Menu == false)&& (Bullet_size>0)) {
					fire.SendMessage ("fires");//発射
					Del_bullet ();//弾カウント
					yield return new WaitForSeconds (1.0F);
				}
			}
			// While stop_fire is set, input polling pauses for 4 seconds, after which the flag
			// clears itself.
			if(Masters.stop_fire){
				yield return new WaitForSeconds (4f);
				Masters.stop_fire = false;
			}
			yield return null;
		}
	}

	/// <summary>
	/// The sub camera frames a point 2 units toward negative z from Boss, with its height capped at
	/// 10, so a boss at y 14 is framed at y 10. After 1.5 s, SubCamTar turns to y −60 over 4 s
	/// while the start sound plays. Gameplay begins only when that sound ends.
	/// </summary>
	IEnumerator titles()
	{
        Vector3 bossPos = new Vector3(Boss.transform.position.x, Boss.transform.position.y, Boss.transform.position.z - 2);
        
        if (bossPos.y > 10) { bossPos.y = 10; }
		
		Sub_CAM.enabled = true;
		Main_CAM.enabled = false;
		SubCamTar.transform.position = bossPos;
		SubCamera.transform.LookAt(bossPos);
		yield return new WaitForSeconds (1.5f);
        iTween.RotateTo (SubCamTar, iTween.Hash ("y", -60, "time", 4.0f, "easetype", iTween.EaseType.easeInOutQuad));
        GetComponent<AudioSource>().PlayOneShot(Start_sound);//レディー音
        yield return new WaitForSeconds (Start_sound.length);

		Sub_CAM.enabled = false;
		Main_CAM.enabled = true;
		// These loops start only after the intro, so no shots, timer or clear checks happen during
		// it.
		StartCoroutine ("BulletCounts");
		StartCoroutine("checker");
		StartCoroutine("setScore");
		StartCoroutine ("check_faul");
        amb_sound ();
		titleUI.SetActive (false);
		See.SetActive (true);
		Option.SendMessage ("here");
	}

	/// <summary>
	/// Waits for Masters.isFaul, then stops checker before starting gamefaul. This means a clear
	/// cannot also be started.
	/// </summary>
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
		

	/// <summary>
	/// Zeroes the score when play begins and redraws it each frame until gameclear, gamefaul or
	/// give stops it.
	/// </summary>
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

	void enem_Counts(int e)
	{
		enemy_icon.enabled = true;
		enemy_count.enabled = true;
		enemy_count.text = string.Empty + e;
	}

    void amb_sound ()
    {
		GameObject skydome = GameObject.Find ("SkyDome_pre");
		skydome.GetComponent<AudioSource> ().clip = ambient_sound;
		skydome.GetComponent<AudioSource> ().Play ();
        
    }

    /// <summary>
    /// Each frame counts objects tagged Enemys and Riders, shows the total and advances timer. When
    /// both counts are zero it stops check_faul and starts gameclear.
    /// </summary>
    IEnumerator checker()
    {
		
        while (!Masters.isFaul)
        {

            GameObject[] Enems = GameObject.FindGameObjectsWithTag("Enemys");
			GameObject[] Riders = GameObject.FindGameObjectsWithTag("Riders");

            if (Enems.Length + Riders.Length >=0)
            {
				enem_Counts(Enems.Length + Riders.Length);

			}

            //クリアチェック処理
			if (Enems.Length == 0 && Riders.Length == 0) {
				StopCoroutine ("check_faul");
				StartCoroutine ("gameclear");
				break;
			}

			//ブロック動的計測発動
			if (Bullet_size == 0)
			{
				//残弾０時計測開始
				GameObject[] blocks = GameObject.FindGameObjectsWithTag("blocks");
				GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullets");
				Enems = GameObject.FindGameObjectsWithTag("Enemys");
				Riders = GameObject.FindGameObjectsWithTag("Riders");
				//ブロックが全部停止してる？
				bool isMoves = false;
				//残弾確認
				if (bullets.Length > 0)
				{
					isMoves = true;
				}
				//クリア条件確認
				foreach (GameObject blk in blocks)
				{
					if (blk.GetComponent<Rigidbody>().velocity.magnitude > 0.04f)
					{
						isMoves = true;
						break;
					}
					if (blk.GetComponent<Rigidbody>().angularVelocity.magnitude > 0.04f)
					{
						isMoves = true;
						break;
					}
				}
				foreach (GameObject enm in Enems)
				{
					if (enm.GetComponent<Rigidbody>().velocity.magnitude > 0.04f)
					{

						isMoves = true;
						break;
					}
				}
				Enems = GameObject.FindGameObjectsWithTag("Enemys");
				limitTime += Time.deltaTime;//停止経過タイマー作動
				//停止判定後一定時間で失敗フラグON
				if ((isMoves == false) || (limitTime > 11) )
				{
					if (Enems.Length > 0 && limitTime>7)
					{
						
						Masters.isFaul = true;
						break;

					}
					if(Riders.Length>0 && limitTime>7){
					
						Masters.isFaul = true;
						break;
					}
				}
			}
			timer += Time.deltaTime;//全体経過タイマー
			yield return null;
		}
	}


	/// <summary>
	/// Medals start at 1, or at 0 for stage numbers 70 and above. Each letter listed in column 9
	/// whose condition is met adds one, and the total is capped at 3. Bonuses for time, blocks and
	/// bullets are added on top of the play score.
	/// </summary>
	IEnumerator gameclear()
	{
		HidenUIs ();
		OptionBody.SendMessage ("hiden");
		int medals = 1;
		if(Masters.Stage_Number >= 70){medals=0;}
		int BonusTotal = 0;//ボーナス総和
		StopCoroutine ("BulletCounts");
		StopCoroutine ("setScore");
		fire.SendMessage ("ready");

		yield return new WaitForSeconds (1.0F);
		Masters.StageClear = true;

		//ステージ条件１クリア確認
		if (Masters.Stage_text [Masters.Stage_Number, 9].Contains("a")) {
			if (timer < Clear_Time)
			{
				medals++;
			}
		}
		//残り時間ボーナス
		if (timer < Clear_Time)
		{
			//430点×残り時間
			BonusTotal += Mathf.CeilToInt(Clear_Time - timer) * 430;
		}

		//ステージ条件２クリア確認
		var blocks = GameObject.FindGameObjectsWithTag("blocks");
		if (Masters.Stage_text [Masters.Stage_Number, 9].Contains("b")) {
			if (blocks.Length == block_cunt)
			{
				medals++;
			}
		}
		//全生存ボーナス
		if (blocks.Length == block_cunt)
		{
			BonusTotal += 10000;
		}

		//ステージ条件３クリア確認
		GameObject[] clacks = GameObject.FindGameObjectsWithTag("clack");
		if (Masters.Stage_text [Masters.Stage_Number, 9].Contains("c")) {
			// Remaining blocks are those still tagged 'blocks' plus those tagged 'clack'. With 20
			// at the start and 2 + 1 left, 17/20 = 0.85, which exceeds 0.8 and earns the medal.
			float broken =block_cunt - (blocks.Length + clacks.Length);

			if((broken / block_cunt )> 0.8f )
			{
				medals++;
			}
		}
		//生存ボーナス
		BonusTotal += 500 * (block_cunt - (blocks.Length + clacks.Length));

		//ステージ条件４クリア確認
		if (Masters.Stage_text [Masters.Stage_Number, 9].Contains("d")) {
			if (Bullet_size > 0)
			{
				medals++;
			}
		}
		//残弾ボーナス
		BonusTotal += 5000 * Bullet_size;

		//ステージ条件５クリア確認
		if (Masters.Stage_text [Masters.Stage_Number, 9].Contains("e")) {
			// Column 4 holds the target total, which is checked against the bonus plus the play
			// score.
			int target = int.Parse (Masters.Stage_text [Masters.Stage_Number, 4]);
			if (target <= BonusTotal + Masters.isScore) {
				medals++;
			}
		}
		titleUI.SetActive (true);
		if (medals >= 3) {
			medals = 3;//全達成時+1で4になるから
			GetComponent<AudioSource>().PlayOneShot(great_sound);
		}else{
			GetComponent<AudioSource>().PlayOneShot(clear_sound);
		}

		titleUI.SendMessage ("clearMode", medals );

		yield return new WaitForSeconds (0.5f);

		titleUI.SendMessage ("calc", BonusTotal);

		yield return new WaitForSeconds (1.5f);
		//メダル獲得枚数分ループ
		for (int i=0; i<medals; i++) {
			//獲得演出。
			GetComponent<AudioSource>().PlayOneShot(medal_sound);
			titleUI.SendMessage ("getmedal", i);
			yield return new WaitForSeconds (0.75f);
		}

		//ハイスコア判定
		if (BonusTotal + Masters.isScore > Masters.area_A.score [Masters.Stage_Number]) {
			GetComponent<AudioSource>().PlayOneShot(medal_sound);
			titleUI.SendMessage ("highscore", BonusTotal);//TitleContlと間違えないように注意
			Masters.area_A.score [Masters.Stage_Number] = BonusTotal + Masters.isScore;
		}
        //初クリア回数更新
		if (Masters.area_A.StageProgress == Masters.Stage_Number) {
			Masters.area_A.StageProgress++;
		} else if(Masters.Stage_Number>=70 &&(Masters.Stage_Number-70)-((Masters.Stage_Number/10)*10-70)==Masters.area_A.BonusProgress){
			Masters.area_A.BonusProgress++;
		}

		//スコア記録
		if (Masters.area_A.medal [Masters.Stage_Number] < medals) {
			Masters.area_A.medal [Masters.Stage_Number] = medals;
		}
        
		yield return new WaitForSeconds (3.0F);
		StartCoroutine ("end");
	}

	IEnumerator gamefaul()
	{//ショット失敗時演出

		//初期化
		Option.SendMessage ("hiden");
		OptionBody.SendMessage ("hiden");
		fire.SendMessage ("ready");
		GetComponent<AudioSource>().PlayOneShot(Failure_sound);
		StopCoroutine("setScore");
		titleUI.SetActive(true);
		titleUI.SendMessage("faulMode", "isFaul");

		yield return new WaitForSeconds(2f);
		StartCoroutine("end");

	}

	/// <summary>
	/// Starts give with the mode text for the title UI, and stops checker and BulletCounts so
	/// neither a clear nor further shots can follow.
	/// </summary>
	public void GiveUp(string mode){
	//途中リタイアならこっち
		StartCoroutine ("give", mode);
		StopCoroutine("checker");
		StopCoroutine("BulletCounts");
	}

	IEnumerator give(string mode){//ギブアップ時演出

		Option.SendMessage ("hiden");
		OptionBody.SendMessage ("hiden");
		fire.SendMessage ("ready");
		//ゲームオブジェクトの動き停止
		StopCoroutine("setScore");

		yield return new WaitForSeconds(0.5f);
		GetComponent<AudioSource>().PlayOneShot(Failure_sound);
		titleUI.SetActive(true);
		titleUI.SendMessage("faulMode", mode);

		yield return new WaitForSeconds(2f);
		StartCoroutine("end");
	}

	/// <summary>
	/// Resets the flags and HUD, starts the fade, and saves before waiting the fade's In_time and
	/// loading map_A.
	/// </summary>
	IEnumerator end(){//ゲーム終了時

		resetSettings ();
		Masters.BonusStage = false;
	
		HidenUIs ();
		titleUI.SetActive (false);
		fade.SendMessage("IN");
        Masters.allSave();//セーブ
		yield return new WaitForSeconds (fade.GetComponent<Fade>().In_time);
		SceneManager.LoadScene ("map_A");

	}
	/// <summary>
	/// Only the first touch is read. touchEnded becomes true on the frame a begun or moved touch
	/// ends, and both flags clear as soon as no touches remain, so a tap fires once.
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

	/// <summary>
	/// Loads test_master and fixed values for stage 2 with cannon 2. After 0.4 s it looks up 'fire'
	/// again, replacing the reference Start stored.
	/// </summary>
	IEnumerator testSet (){
		SceneManager.LoadScene ("test_master", LoadSceneMode.Additive);
		Masters.Stage_Number = 2;
		Masters.Cannons_text [2, 1] = "0.9";
		Masters.Cannons_text [2, 2] = "320";
		Masters.Stage_text [Masters.Stage_Number, 5] = "-1";
		Masters.Stage_text [Masters.Stage_Number, 6] = "-1";
		Bullet_size = 5;
		Clear_Time = 30;
		Masters.Settings.SetBullet = 2;
		Masters.Settings.SetCannon = 2;
		SceneManager.LoadScene ("cannon_2", LoadSceneMode.Additive);
		yield return new WaitForSeconds(0.4f);
		this.fire = GameObject.Find ("fire");

	}

}
