/*
 * After 20 s, pushes the mast cloth along z and calls neverRun(50) on this object's WoodCar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ship_mov : MonoBehaviour
{
		public Cloth mast;
		void Start ()
		{
				StartCoroutine("winds");
		}

	IEnumerator winds(){
	float wind=0f;
	while(wind<20f){
	wind+=Time.deltaTime;
	yield return null;
	}
	mast.externalAcceleration=new Vector3(0,0,30);
				gameObject.GetComponent<WoodCar>().neverRun(50);
	}
		void Update ()
		{
		}
}
