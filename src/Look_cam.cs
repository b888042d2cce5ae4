/*
 * Each frame, turns toward the main camera's position with its z mirrored.
 */
using UnityEngine;

public class Look_cam : MonoBehaviour
{
	public GameObject cams;
	void Start () {
		
	}
	
	void Update () {
		GameObject cam = GameObject.FindWithTag("MainCamera");
		 transform.LookAt(new Vector3(cam.transform.position.x,cam.transform.position.y,-cam.transform.position.z));
	}
}
