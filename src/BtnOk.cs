/*
 * Button that acts like the Escape key, running ActivitiesStack's back step for whichever screen
 * is current.
 */
using UnityEngine;

public class BtnOk : Button {

	public override void onClick () {
		//go to page
		ActivitiesStack actStack = ActivitiesStack.Instance;
		actStack.GoBack ();
	}
}
