using UnityEngine;

public class BtnMenuGame : Button {
	
	public override void onClick () {
		//go to page
		Application.LoadLevel("1_Menu");
	}
}
