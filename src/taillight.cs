/*
 * Each frame follows the car's brakesOn flag: while braking, both halo objects are shown and this
 * renderer uses matOn; otherwise the halos are hidden and it uses matOff.
 */
using UnityEngine;
[System.Serializable]
public class taillight : MonoBehaviour {
	public Car carScript;
	public GameObject haloObjL;
	public GameObject haloObjR;
	
	public Material matOn;
	public Material matOff;
	
	public virtual void Start () {
	
	}
	
	public virtual void Update () {
		
		if(carScript.brakesOn){
			
			haloObjL.active = true;
			haloObjR.active = true;
			renderer.material =  matOn;
			
		}else{
			
			haloObjL.active = false;
			haloObjR.active = false;
			renderer.material =  matOff;
		}
	}
}
