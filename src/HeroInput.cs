/*
 * Static input queries for placement: Cancel and Confirm are true only on the frame a mouse button
 * or key goes down.
 */
using UnityEngine;

public class HeroInput
{
	public static bool Cancel {
		get {
			if( Input.GetMouseButtonDown(1) ) return true;
			if( Input.GetKeyDown( KeyCode.Escape ) ) return true;
			return false;
		}
	}
	
	public static bool Confirm {
		get {
			if( Input.GetMouseButtonDown(0) ) return true;
			if( Input.GetKeyDown( KeyCode.Return ) ) return true;
			return false;
		}
	}
	
	public static bool IsControlKeyPressed
	{
		get {
			// Checks held keys rather than presses; either Shift, Control or Command counts.
			return	Input.GetKey( KeyCode.LeftShift ) ||
					Input.GetKey( KeyCode.RightShift ) ||
					Input.GetKey( KeyCode.LeftControl ) ||
					Input.GetKey( KeyCode.RightControl ) ||
					Input.GetKey( KeyCode.LeftCommand ) ||
					Input.GetKey( KeyCode.RightCommand );
		}
	}
}
