/*
 * Spins this part about z at 1597 degrees per second while it is kinematic. With f false, it spins
 * from Start forever. With f true, the first collision clears f, sends MovCar with EngineTime to
 * cars, spins for EngineTime seconds and then drops under gravity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveCar : MonoBehaviour
{
		public GameObject cars;
		public float EngineTime=4f;
		public bool f=true;
		void Start ()
		{

				GetComponent<Rigidbody>().useGravity=false;
				GetComponent<Rigidbody>().isKinematic=true;
				if(!f){
				StartCoroutine("rots");
				}
		}

		void OnCollisionEnter (Collision c)
		{
				if (f) {

						f=false;
						cars.SendMessage("MovCar",EngineTime);
						StartCoroutine("rotkey");
				}

		}
		IEnumerator rotkey(){
		float timer=0;
		while(timer < EngineTime){
		timer += Time.deltaTime;
		transform.Rotate(0,0,1597* Time.deltaTime);
		yield return null;
		}
		GetComponent<Rigidbody>().useGravity=true;
				GetComponent<Rigidbody>().isKinematic=false;
		}
		IEnumerator rots(){
		float timer=0;
		while(true){
		timer += Time.deltaTime;
		transform.Rotate(0,0,1597* Time.deltaTime);
		yield return null;
		}
		}
}
