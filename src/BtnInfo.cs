/*
 * Button that opens a fixed web page in the device's browser when released.
 */
using UnityEngine;

public class BtnInfo : Button {

	public override void onClick () {
		Application.OpenURL ("http://studio.example/games");
	}
}
