/*
 * Adds Score to Masters.isScore on the first trigger entry only.
 */
using UnityEngine;

public class ScoreBonus : MonoBehaviour
{
	bool adds;
public int Score=5300;
	void OnTriggerEnter ()
	{
		if (!adds) {
			Masters.isScore += Score;
			adds = true;
		}
	}
}
