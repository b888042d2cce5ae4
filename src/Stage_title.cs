/*
 * Fills a stage title panel: titleMode shows the stage name, best score and title, while faulMode
 * and clearMode replace these with end-of-stage messages. calc, ScoreCalc, highscore and getmedal
 * then animate the result. Fonts and text columns are chosen by Masters.Languages, where 0 uses JP
 * and 1 uses US. Every shown score is Masters.isScore plus the value passed in, so that field must
 * hold the base score before calc starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage_title : MonoBehaviour
{
		public Text stage, title;
		public Text hiscore;
		public Text isScore;
		public Image[] medals;
		public Sprite getItem, getBelt;
		public Font JP, US;

		void Start(){
				// Moves the panel onto its anchor point. A language other than 0 or 1 keeps the
				// title's current font.
				GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				if (Masters.Languages == 0) {
						title.font = JP; 
				} else if (Masters.Languages == 1) {
						title.font = US;
				}
				
		}

		void titleMode (int st)
		{	
				isScore.enabled = false;
				// Values 61 to 69 keep this Challenge label because none of the branches below
				// match them, so 65 shows Challenge 5.
				if (st > 60) {
						stage.text = "Challenge " + (st - 60);		
				} 
				if (st >= 70) {
						// The number restarts in each block of ten: 71 gives 2 - 0 = 2, 79 gives
						// 10, and 80 gives 11 - 10 = 1.
						stage.text = "Extra Stage " + ((st - 69) - ((st / 10 * 10) - 70)).ToString ();
				} else if (st == 0) {
						stage.text = "Practice stage";
				} else if (st <= 60) {
						stage.text = "Stage " + st;
				}
				for (int i = 0; i < 3; i++) {
						medals [i].enabled = false;
				}
				// st also indexes the score array, so it must be within its length. A stored score
				// of zero hides the line.
				if (Masters.area_A.score [st] > 0) {
						hiscore.text = "HIGH SCORE " + Masters.area_A.score [st];
				} else {
						hiscore.enabled = false;
				}

				// The second index is the language, so column 0 holds the Japanese text and column
				// 1 the English text.
				title.text = Masters.Stage_text [st, 0 + Masters.Languages];
				if (Masters.Languages == 0) {
						title.text = title.text.Replace ('N', ',');
				}
		}

		void faulMode (string mode)
		{
				stage.enabled = false;
				isScore.enabled = false;
				hiscore.enabled = false;
				for (int i = 0; i < 3; i++) {
						medals [i].enabled = false;
				}
				if (Masters.Languages == 0) {
						title.font = JP;
						// Narrows the title to the band from 46% to 62% of its parent's height.
						title.GetComponent<RectTransform> ().anchorMax = new Vector2 (title.GetComponent<RectTransform> ().anchorMax.x, 0.62f);
						title.GetComponent<RectTransform> ().anchorMin = new Vector2 (title.GetComponent<RectTransform> ().anchorMin.x, 0.46f);

						switch (mode) {
						case "isFaul":
								title.text = "nMd)y dMUe???";
								break;			
						case "isGiveUp":
								title.text = "GN3M!";
								title.text = title.text.Replace ('N', '"');
								break;	
						case "isNoCon":
								title.text = "kNbywrs";
								title.text = title.text.Replace ("N", "\\");
								break;
						case "isPractice":
								title.text = ";yd(4 6dje";
								break;
						// An unknown mode keeps the previous title text, even though the font and
						// anchors above have already changed.
						default:
								break;
						}
				} else if (Masters.Languages == 1) {
						title.font = US;
						switch (mode) {
						case "isFaul":								
								title.text = "Mission failured...";
								break;
						case "isGiveUp":								
								title.text = "Give Up!";
								break;		
						case "isNoCon":
								title.text = "No Contest...";
								break;
						case "isPractice":
								title.text = "End Practice";
								break;
						default:
								break;
						}
				}

		}

		void clearMode (int Gr)
		{
				hiscore.enabled = false;
				isScore.enabled = false;

				// Puts the stage label in the top 15% and the title just below it. Both keep the
				// title's horizontal anchors.
				stage.GetComponent<RectTransform> ().anchorMax = new Vector2 (title.GetComponent<RectTransform> ().anchorMax.x, 1.0f);
				stage.GetComponent<RectTransform> ().anchorMin = new Vector2 (title.GetComponent<RectTransform> ().anchorMin.x, 0.85f);
				title.GetComponent<RectTransform> ().anchorMax = new Vector2 (title.GetComponent<RectTransform> ().anchorMax.x, 0.84f);
				title.GetComponent<RectTransform> ().anchorMin = new Vector2 (title.GetComponent<RectTransform> ().anchorMin.x, 0.68f);

				// A Gr of 3 or more shows the complete message, and lower values show the plain
				// clear message.
				if (Gr >= 3) {
						if (Masters.Languages == 0) {
								title.font = JP;
								title.text = "nMd)y qMpe";
						} else if (Masters.Languages == 1) {
								title.font = US;
								title.text = "Mission Complete!!";
						}

				} else if (Masters.Languages == 0) { 

						title.font = JP;
						title.text = "rwND hl3";
						title.text = title.text.Replace ("N", "\\");

				} else if (Masters.Languages == 1) {							 

						title.font = US;
						title.text = "Clear a stage!!";

				}	

				// Gold tint with red 1.0, green about 0.86 and blue about 0.17.
				stage.color = new Color (255.0f / 255.0f, 220.0f / 255.0f, 43.0f / 255.0f, 1.0f);
				title.color = new Color (255.0f / 255.0f, 220.0f / 255.0f, 43.0f / 255.0f, 1.0f);

		}

		void calc (int score)
		{
				isScore.enabled = true;
				// Tweens from 0 up to score over 2 seconds and calls ScoreCalc on this object with
				// each intermediate value.
				iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", score, "time", 2.0f, "onupdate", "ScoreCalc"));



		}

		void ScoreCalc (int val)
		{
				int score;
				// Adds the tweened amount to Masters.isScore, so the display counts up from that
				// base.
				score = Masters.isScore + val;
				isScore.text = "SCORE " + score;

		}

		void highscore (int val)
		{
				// Grows the font by 30%, rounded up, so 20 becomes 26.
				isScore.fontSize = Mathf.CeilToInt (isScore.fontSize * 1.3f);
				isScore.text = "HIGHSCORE " + (Masters.isScore + val);
				isScore.color = new Color (240.0f / 255.0f, 0.0f, 120.0f / 255.0f);

		}

		void getmedal (int val)
		{						

				Camera cam = Camera.main;
				// val picks one of the three medals, so it must be 0, 1 or 2.
				medals [val].enabled = true;
			
				GameObject burst = Instantiate (Resources.Load ("star_particle2"), Vector3.zero, medals [val].transform.rotation) as GameObject;
				burst.transform.parent = cam.transform;
				burst.GetComponent<ParticleSystem> ().startSize = 0.2f;
				burst.GetComponent<ParticleSystem> ().startSpeed = 5.0f;

				// Spreads the bursts from left to right. With a field of view of 60, y is 13.2,
				// which gives angles of -13.2, 0 and 13.2 degrees for medals 0 to 2.
				float y = cam.fieldOfView * 0.22f;
				// Places the burst 5 units straight ahead of the camera before swinging it around
				// the camera about the world up axis.
				burst.transform.localPosition = new Vector3 (0.0f, 0.0f, 5f);
				burst.transform.RotateAround (cam.transform.position, Vector3.up, -y + y * val);
		}


}
