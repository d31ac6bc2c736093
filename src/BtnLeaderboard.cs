/*
 * Button that signs the player into the GPGSocial platform if needed and then shows the
 * idLeaderBoard board through NerdGPG. It stays silent when offline or when sign-in fails.
 */
using UnityEngine;

public class BtnLeaderboard : Button {

	private string idLeaderBoard = "YOUR_LEADERBOARD_ID";

	public override void Start () {
		base.Start ();
	}

	public override void onClick () {
		//Set default Social dependencie
		Social.Active = new UnityEngine.SocialPlatforms.GPGSocial ();

		if (!Social.localUser.authenticated) {
			if(HardwareUtils.HasInternerConnection ()) {
				Social.localUser.Authenticate(ShowLeaderboard);
			} else {
				return;
			}
		} else {
			ShowLeaderboard(true);
		}
	}

	/// <summary>
	/// Gets the Authenticate result, or true when already signed in; the player id is saved before
	/// the board opens.
	/// </summary>
	private void ShowLeaderboard (bool success) {
		if (success) {
			Constants.SetPlayerId(Social.localUser.id);
			NerdGPG.Instance ().showLeaderBoards (idLeaderBoard);
		} 
	}
}
