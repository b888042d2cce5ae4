/*
 * Sets the item menu's prompt for the current language. itemSet switches every item button off.
 */
using UnityEngine;
using System.Collections;

public class resetMenu : MonoBehaviour
{
		public UnityEngine.UI.Text title, comm;
		public GameObject[] items;
		void Start ()
		{
				startSet ();
		}
	
		public void itemSet ()
		{
				StartCoroutine ("item");
		
		}

		IEnumerator item ()
		{
				// Waits one frame so NonSet arrives after any set call made this frame, which
				// leaves the buttons disabled.
				yield return null;
				foreach (GameObject i in items) {
						i.SendMessage ("NonSet");
				}
			
		}

		public void startSet ()
		{
				title.text = string.Empty;
				if (Masters.Languages == 0) {
					comm.text = "アイテムを選択してください。";	
							// Column 9 of Stage_text holds "Ex" for stages where items are barred.
							if(Masters.Stage_text[Masters.Stage_Number,9]=="Ex") {
									comm.text = "このステージではアイテムを使用できません。";		
							}		

				}else if (Masters.Languages == 1) {
					comm.text = "Please select an item.";	
							if(Masters.Stage_text[Masters.Stage_Number,9]=="Ex") {
									comm.text = "Can not use an item at this stage.";		
							}
				}

		}
}
