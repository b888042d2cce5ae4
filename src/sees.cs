/*
 * A toggle that sets Masters.heighting to 4 when on and to 0 when off or at start.
 */
using UnityEngine;

public class sees : MonoBehaviour
{

		void Start ()
		{
				Masters.heighting = 0.0f;
		}

		public void hi ()
		{
				if (GetComponent<UnityEngine.UI.Toggle> ().isOn) {
			
						Masters.heighting = 4.0f;
			
				} else if (GetComponent<UnityEngine.UI.Toggle> ().isOn == false) {
			
						Masters.heighting = 0.0f;
			
				}
		}
}
