using UnityEngine;

/// <summary>
/// A block of a stage's tower: V_clacks cracks a whole block (tag "clack") and breaks a cracked one;
/// crush_brock breaks it at once.
/// </summary>
public class Block1 : MonoBehaviour
{
	void V_clacks ()
	{
		if (gameObject.tag == "clack") {
			crush_brock ();
		} else {
			gameObject.tag = "clack";
		}
	}

	void crush_brock ()
	{
		Destroy (gameObject);
	}
}
