/*
 * At start, turns ambient occlusion and hard shadows on the "Light (Main)" object on or off to
 * match Masters.Settings.graph.
 */
using UnityEngine;

public class graphics : MonoBehaviour
{

		void Start ()
		{
				checkGraph ();

		}

		void checkGraph ()
		{
				GameObject Light = GameObject.Find ("Light (Main)");
				if (Masters.Settings.graph) {

						GetComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion> ().enabled = true;
						Light.GetComponent<Light> ().shadows = LightShadows.Hard;

				} else {	
						GetComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion> ().enabled = false;
						Light.GetComponent<Light> ().shadows = LightShadows.None;
				}
		}

		void Update ()
		{

		}

}
