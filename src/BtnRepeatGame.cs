using UnityEngine;

public class BtnRepeatGame : Button {
	
	public override void onClick () {
		//go to page
		Application.LoadLevel("2_Game");
	}
}
