/*
 * Forwards an explosion call to Parents as the explosions message.
 */
using UnityEngine;

public class Enemy_Bodys : MonoBehaviour { //親オブジェクトへexplosionsを送る

	public GameObject Parents;

	public void explosion() {
		Parents.SendMessage ("explosions");
	}

}
