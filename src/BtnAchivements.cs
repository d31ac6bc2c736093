/*
 * Button that signs the player into the GPGSocial platform when needed and then opens the
 * achievements screen. It does nothing when offline or when sign-in fails.
 */
using UnityEngine;

public class BtnAchivements : Button {

	public override void onClick () {
		//Set default Social dependencie
		Social.Active = new UnityEngine.SocialPlatforms.GPGSocial ();

		if (!Social.localUser.authenticated) {
			if(HardwareUtils.HasInternerConnection ()) {
				Social.localUser.Authenticate(ShowAchivements);
			} else {
				return;
			}
		} else {
			ShowAchivements(true);
		}
	}

	/// <summary>
	/// Gets true directly when already signed in, or the Authenticate result; the player id is
	/// stored before the UI opens.
	/// </summary>
	private void ShowAchivements (bool success) {
		if (success) {
			Constants.SetPlayerId(Social.localUser.id);
			Social.ShowAchievementsUI();
		} 
	}
}
