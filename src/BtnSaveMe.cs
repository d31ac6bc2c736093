/*
 * Button that calls MainController's SavePigeon when released.
 */
using UnityEngine;

public class BtnSaveMe : Button {
	
	public override void onClick () {
		MainController mainCtrl = MainController.Instance;
		mainCtrl.SavePigeon ();
	}
}
