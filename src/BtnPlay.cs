using UnityEngine;

public class BtnPlay : Button {

	public override void onClick () {
		//stop listening to quit game
		MoPubAdQuitOnExit.Instance.OnDisable ();
		
		//go to page
		Application.LoadLevel("2_Game");
	}
}
