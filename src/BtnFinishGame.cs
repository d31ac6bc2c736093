/*
 * Button that switches to the end menu through MainController's GoToEndMenu.
 */
using UnityEngine;

public class BtnFinishGame : Button {

	public override void onClick () {
		MainController mainCtrl = MainController.Instance;
		mainCtrl.GoToEndMenu();
	}

}
