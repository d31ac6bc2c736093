/*
 * Subclass whose overrides only call the base handlers, so it behaves exactly like
 * TouchableObject.
 */
using UnityEngine;

public class TouchableTemplate : TouchableObject {

	public override void Start () {
		base.Start ();
	}
	
	public override void Update () {
		base.Update ();
	}
	
	public override void TouchDown () {
		base.TouchDown ();
	}
	
	
	public override void TouchUp () {
		base.TouchUp ();
	}
	
	public override void TouchDrag () {
		base.TouchDrag ();

		if (isDragging) {

		}

	}

	public override void TouchCanceled () {
		base.TouchCanceled ();
	}
}
