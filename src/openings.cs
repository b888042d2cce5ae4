/*
 * For any language other than 0, replaces both message texts with English instructions. Language 0
 * keeps the existing text.
 */
using UnityEngine;
public class openings : MonoBehaviour
{
	public UnityEngine.UI.Text messeA, messeB;	


	void Start () {
		if (Masters.Languages != 0) {
			messeA.text = "1. To take the aim by swiping the screen!\n2. Shelling by tapping the cannon!\n3. Clear and fight off the enemies on the stage!!\n4. Try to get a new weapon to mission complete!";	
			messeB.text = "The number of cannonball, is limited.\nTrying to capture the stage \nwith a combination of \nCannon and cannonball !!";	
		}	
	}

}
