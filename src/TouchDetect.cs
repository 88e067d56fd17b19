/*
 * Each physics step rebuilds five button flags from the current touches and copies them into the
 * Car script's input flags. Opposing buttons cancel each other, so the car never gets forward and
 * backward, or left and right, at the same time.
 */
using UnityEngine;


[System.Serializable]
public class TouchDetect : MonoBehaviour {
	
	public GUITexture gui_up, gui_down, gui_left, gui_right, gui_brake;
	public Camera MainCamera;
	public bool FW, BW, TL, TR, BR;
	public Car carScript;
	
	public virtual void Start () {
		FW = false;
		BW = false;
		TR = false;
		TL = false;
		BR = false;
	}


	public virtual void FixedUpdate () {
		// Clearing the flags first means a button counts only while a touch is on it in this step,
		// so lifting the finger releases it.
		FW = false;
		BW = false;
		TR = false;
		TL = false;
		BR = false;
		
		foreach (Touch nTouch in Input.touches) {
		
			if (nTouch.phase == TouchPhase.Ended || nTouch.phase == TouchPhase.Canceled) {
				continue;
			}
		
		
		
			if (gui_up.HitTest(nTouch.position, MainCamera)) {
				FW = true;
			}
			
			if (gui_down.HitTest(nTouch.position, MainCamera)) {
				BW = true;
			}
			
			if (gui_left.HitTest(nTouch.position, MainCamera)) {
				TL = true;
			}
			
			if (gui_right.HitTest(nTouch.position, MainCamera)) {
				TR = true;
			}
			
			if (gui_brake.HitTest(nTouch.position, MainCamera)) {
				BR = true;
			}
		}
		

		

			// Example: thumbs on both up and down make FW and BW true, so the else branch sends
			// neither.
			if(FW&&!BW)
			{
				carScript.BW = false;
				carScript.FW= true;
			}
			else if(!FW&&BW)
			{
				carScript.FW= false;
				carScript.BW = true;
			}
			else
			{
				carScript.FW= false;
				carScript.BW = false;
			}
			
			if (TL&&!TR)
			{
				carScript.TR = false;
				carScript.TL = true;
			}
			else if(!TL&&TR)
			{
				carScript.TL = false;
				carScript.TR = true;
			}
			else
			{
				carScript.TR = false;
				carScript.TL = false;
			}
			
		

			if (BR) carScript.BR = true ;
			else  carScript.BR = false ;
		
	}


}
