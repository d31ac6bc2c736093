/*
 * Builds and fills the end-of-game screen. ShowMenu clones every menu prefab at x -5000 and marks
 * END_MENU in ActivitiesStack. It saves the score as a local highscore and starts a remote
 * submission, and may open an achievement or new-highscore menu with a diamond reward. It then
 * writes the score, highscore and diamond count into the text clones and shows an interstitial ad.
 * HideMenu destroys the clones. MainController and DiamondsCtrl are read from this same
 * GameObject.
 */
using UnityEngine;

public class EndMenu : MonoBehaviour {

	/// <summary>
	/// Prefabs set in the Inspector; ShowMenu clones each one into the matching private field
	/// below.
	/// </summary>
	public GameObject txtScoreObject;
	public GameObject txtHighscoreObject;
	public GameObject menuEndObject;
	public GameObject menuEndBtnRestartObject;
	public GameObject menuEndBtnLeaderboardObject;
	public GameObject menuEndBtnMenuObject;
	public GameObject diamondObject;
	public GameObject diamondTextObject;
	public GameObject headerTextObject;
	
	/// <summary>
	/// Live clones made by ShowMenu; HideMenu checks only menuEnd before destroying them all.
	/// </summary>
	private GameObject txtScore;
	private GameObject txtHighscore;
	private GameObject menuEnd;
	private GameObject menuEndBtnRestart;
	private GameObject menuEndBtnLeaderboard;
	private GameObject menuEndBtnMenu;
	private GameObject diamond;
	private GameObject diamondText;
	private GameObject headerText;

	private MainController mainCtrl;
	private string idLeaderBoard = "YOUR_LEADERBOARD_ID";

	public void ShowMenu () {
		Vector3 showPosition = new Vector3();
		showPosition.x = -5000f;

		// A second ShowMenu call makes a new set and overwrites these fields, so HideMenu then
		// reaches only the latest set.
		menuEnd = (GameObject)Instantiate(menuEndObject, showPosition, transform.rotation);
		menuEndBtnRestart = (GameObject)Instantiate(menuEndBtnRestartObject, showPosition, transform.rotation);
		menuEndBtnLeaderboard = (GameObject)Instantiate(menuEndBtnLeaderboardObject, showPosition, transform.rotation);
		menuEndBtnMenu = (GameObject)Instantiate(menuEndBtnMenuObject, showPosition, transform.rotation);
		txtScore  = (GameObject)Instantiate(txtScoreObject, showPosition, transform.rotation);
		txtHighscore  = (GameObject)Instantiate(txtHighscoreObject, showPosition, transform.rotation);
		diamond = (GameObject)Instantiate(diamondObject, showPosition, transform.rotation);
		diamondText = (GameObject)Instantiate(diamondTextObject, showPosition, transform.rotation);
		headerText = (GameObject)Instantiate(headerTextObject, showPosition, transform.rotation);

		mainCtrl = this.GetComponent<MainController> ();
		DiamondsCtrl diamCtrl = this.GetComponent<DiamondsCtrl> ();
		ActivitiesStack activities = ActivitiesStack.Instance;
		// With END_MENU set, Escape or an OK button loads the 1_Menu scene.
		activities.SetState (ActivitiesStack.ActivityState.END_MENU);

		//Save highscore locally
		bool isNewHighscore = Constants.SetHighscore (mainCtrl.points);
		bool isAchivement = false;

		TryToUpdateScoreRemote ();

		//Save Achivement locally
		int justFinishedAchivement = Constants.GetJustFinishedAchivement ();
		// A negative value means no achievement was just finished; zero or more is cast to
		// Constants.Achivements.
		if (justFinishedAchivement >= 0) {
			isAchivement = true;
		} 
		
		// An achievement wins over a highscore: when both happen, only the achievement menu opens
		// and only its diamonds are added.
		if (isAchivement) {
			//Go to achivement menu
			mainCtrl.GoToAchivementMenu ((Constants.Achivements) justFinishedAchivement);
			diamCtrl.AddDiamonds (Constants.DIAMONDS_FOR_ACHIVEMENT);
		} else if (isNewHighscore) {
			//Go to highscore menu
			mainCtrl.GoToNewHighscoreMenu();
			diamCtrl.AddDiamonds (Constants.DIAMONDS_FOR_NEW_HIGHSCORE);
		} 

		//Put Score
		SetScore (mainCtrl.points);

		//Load Highscore
		long highscore = Constants.GetHighscore ();
		SetHighscore (highscore);

		// Read after any AddDiamonds above, so the count shown includes the reward just given.
		int diamondsAmount = diamCtrl.GetDiamondsAmount ();
		SetLeftDiamonds (diamondsAmount);

		//Show ad
		MoPubAd.Instance.ShowInterstatitialAd ();
	}

	/// <summary>
	/// Signs in first if needed; when offline the submission is skipped without notice.
	/// </summary>
	public void TryToUpdateScoreRemote() {
		//Set default Social dependencie
		Social.Active = new UnityEngine.SocialPlatforms.GPGSocial ();

		if (!Social.localUser.authenticated) {
			if(HardwareUtils.HasInternerConnection ()) {
				Social.localUser.Authenticate(SubmitScoreToGPG);
			} else {
				return;
			}
		} else {
			SubmitScoreToGPG(true);
		}
	}

	public void SubmitScoreToGPG(bool isLogin) {
		if (isLogin) {
			// Hands off to DiamondsCtrl's OnLoginHighscore; the score itself is not passed here.
			DiamondsCtrl.Instance.OnLoginHighscore(true);
		}
	}

	public void OnSubmitScore (bool result) {

	}

	public void HideMenu () {
		// The other clones come from the same ShowMenu call as menuEnd, so they are destroyed
		// together.
		if (menuEnd != null) {
			Destroy(menuEnd);
			Destroy(menuEndBtnRestart);
			Destroy(menuEndBtnLeaderboard);
			Destroy(menuEndBtnMenu);
			Destroy(txtScore);
			Destroy(txtHighscore);
			Destroy(diamond);
			Destroy(diamondText);
			Destroy(headerText);
		} 
	}


	private void SetLeftDiamonds (int diamonds) {
		// Guard for a call made before ShowMenu has created the text clone.
		if (diamondText != null) {
			tk2dTextMesh txtMesh = diamondText.GetComponent<tk2dTextMesh>();
			txtMesh.text = diamonds.ToString ();
		}
	}
	
	private void SetScore (long points) {
		if (txtScore != null) {
			tk2dTextMesh txtMesh = txtScore.GetComponent<tk2dTextMesh>();
			// Example: 1250 points show "Score:" with 1250 on the next line.
			txtMesh.text = "Score:\n" + points.ToString ();
		}
	}	
	
	private void SetHighscore (long points) {
		if (txtHighscore != null) {
			tk2dTextMesh txtMesh = txtHighscore.GetComponent<tk2dTextMesh>();
			txtMesh.text = "Highscore:\n" + points.ToString ();
		}
	}
}
