/*
 * Lets the player aim by dragging and keeps the main camera trailing the "Bazzca" target. After a
 * 5.5 s intro, Moves turns each frame's drag into a yaw of this object and a pitch of bazz, within
 * limits read from the cannon and stage tables. LateUpdate then eases the camera behind and above
 * the target, using the height that Moves derives from the pitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
	private Vector2 startPos;
	public GameObject Cannon;
    public GameObject bazz;
    private Vector3 cannon_pos;
	private Animator baz_anim;
	public Transform target;
	private float uper;
	private float speed;
	private float L_limmit;
	private float R_limmit;
	float distance = 10.0f;
	public float height = -0.5f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	private GameObject mainCam;
	void Start ()
	{
		//ゲームメインから情報を取る
		uper = float.Parse (Masters.Cannons_text [Masters.Settings.SetCannon, 2]);
		speed = float.Parse (Masters.Cannons_text [Masters.Settings.SetCannon, 1]);
		L_limmit = float.Parse (Masters.Stage_text [Masters.Stage_Number, 5]);
		R_limmit = float.Parse (Masters.Stage_text [Masters.Stage_Number, 6]);
		//カメラモーションの開始座標
		float startY = GameObject.Find ("GameController").transform.position.y - 40;
		transform.position = new Vector3 (0, startY, 0);
		//カメラから参照するオブジェクトをGETしておく
		baz_anim = Cannon.GetComponent<Animator> ();
		cannon_pos = Cannon.transform.localPosition;
		mainCam = GameObject.FindWithTag ("MainCamera");
		target = GameObject.FindWithTag ("Bazzca").transform;
		StartCoroutine ("Moves");
	}
	IEnumerator Moves ()
	{
		yield return new WaitForSeconds (5.5f);
		while (true) {
			if (!Masters.Menu) {
				//移動座標記録
				float moveX = 0;
				float moveY = 0;
				//タップしたときクリックしたときの画面座標を取る
				if (Input.GetMouseButtonDown (0)) {
						startPos = Input.mousePosition;
				} else if (Input.GetMouseButton (0)) {
						moveX = Input.mousePosition.x - startPos.x;
						moveY = Input.mousePosition.y - startPos.y;
						moveY /= 8;
						baz_anim.SetFloat ("moves", Mathf.Abs (moveX));
						startPos = Input.mousePosition;
				} else if (Input.GetMouseButtonUp (0)) {
						startPos = Vector2.zero;
				}
				//Bazzカメラの仰角の制限
				if (bazz.transform.rotation.eulerAngles.z - moveY >= 359 || bazz.transform.rotation.eulerAngles.z - moveY <= uper) {
						moveY = 0;
				}
				//カメラが左右の位置
				if (transform.eulerAngles.y > L_limmit) {
						if (transform.eulerAngles.y < R_limmit) {
								moveX = 0;
								if (transform.eulerAngles.y < 180)
										transform.eulerAngles = new Vector3 (0, L_limmit - 1, 0);
								else
										transform.eulerAngles = new Vector3 (0, R_limmit + 1, 0);
						}
				}
				// At a pitch z of 338, height becomes Masters.heighting - 1.2.
				height = Masters.heighting - (358 - bazz.transform.rotation.eulerAngles.z) * 0.06f;
                //コントローラーに反映
				bazz.transform.Rotate (0, 0, -moveY);
				// A 30-pixel drag at speed 1 turns the yaw by 10 degrees.
				transform.Rotate (0, moveX / 3 * speed, 0);
				//大砲画面外に行く＝＞ワープ
				if (Cannon.transform.localPosition.y < -3.3f) {
						Cannon.transform.localPosition = cannon_pos;
				}
			}
			yield return null;
			
		}
	}

	void LateUpdate ()//高さと仰角も変更可能
	{
		//ターゲットがあれば動かす
		if (!target) {
			return;
		}

		// Yaw and height are lerped toward the target. The camera is then placed 10 units behind
		// the target on the smoothed yaw, looks at it, and is held at least 0.05 high.
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
			
		float currentRotationAngle = mainCam.transform.eulerAngles.y;
		float currentHeight = mainCam.transform.position.y;
			
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
		mainCam.transform.position = target.position;
		mainCam.transform.position -= currentRotation * Vector3.forward * distance;
        //カメラの設置する高さ
		mainCam.transform.position = new Vector3 (mainCam.transform.position.x, currentHeight, mainCam.transform.position.z);
		mainCam.transform.LookAt (target);
		if (mainCam.transform.position.y < 0.05f) {
			mainCam.transform.position = new Vector3 (mainCam.transform.position.x, 0.05f, mainCam.transform.position.z);
		}
		
	}
	
}
