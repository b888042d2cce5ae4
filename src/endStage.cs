/*
 * Forwards an end-mode string to the GameController object's GiveUp handler.
 */
using UnityEngine;

public class endStage : MonoBehaviour
{

		void Start ()
		{
	
		}

		public void ends (string mode)
		{
				GameObject.Find ("GameController").SendMessage ("GiveUp", mode);
		}

}
