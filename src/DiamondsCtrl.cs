using UnityEngine;

/// <summary>
/// Diamonds are kept in PlayerPrefs; highscore, diamonds and achivements are copied to the cloud
/// slots of the signed-in player.
/// </summary>
public class DiamondsCtrl : MonoBehaviour {

	public const string DIAMONDS = "DIAMONDS";

	private string idLeaderBoard = "YOUR_LEADERBOARD_ID";

	private static DiamondsCtrl instance;
	public static DiamondsCtrl Instance {
		get {
			if (instance == null) {
				Debug.LogError("DiamondsCtrl instance does not exist");
			}
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}

	public int GetDiamondsAmount () {
		return PlayerPrefs.GetInt(DIAMONDS);
	}

	public void AddDiamonds (int amount) {
		PlayerPrefs.SetInt(DIAMONDS, GetDiamondsAmount() + amount);
	}

	/// <summary>
	/// Sign-in callback: a higher highscore from the cloud is taken locally, then the highscore goes
	/// to the leaderboard and both values to their cloud slots.
	/// </summary>
	public void OnLoginHighscore (bool isLogin) {
		if (!isLogin) {
			return;
		}
		NerdGPG gpg = NerdGPG.Instance();

		string cloudHighscore = gpg.loadFromCloud(Constants.CLOUD_HIGHSCORE);
		if (cloudHighscore != null) {
			Constants.SetHighscore(long.Parse(cloudHighscore));
		}
		long highscore = Constants.GetHighscore();
		gpg.submitScore(idLeaderBoard, highscore, GetComponent<EndMenu>().OnSubmitScore);
		gpg.saveToCloud(Constants.CLOUD_HIGHSCORE, highscore.ToString());
		gpg.saveToCloud(Constants.CLOUD_DIAMONDS, GetDiamondsAmount().ToString());
	}

	/// <summary>
	/// Every step marked '1' in the cloud text is marked done locally, then the merged text is saved.
	/// </summary>
	public void SyncAchivementsWithCloud () {
		NerdGPG gpg = NerdGPG.Instance();

		string cloudAchivements = gpg.loadFromCloud(Constants.CLOUD_ACHIVEMENTS);
		if (cloudAchivements != null) {
			for (int number = 0; number < cloudAchivements.Length; number++) {
				if (cloudAchivements[number] == '1') {
					Constants.SetAchivementDone(AchivementsCtrl.GetAchivementByNumber(number), AchivementsCtrl.GetSubAchivementByNumber(number), true);
				}
			}
		}
		gpg.saveToCloud(Constants.CLOUD_ACHIVEMENTS, AchivementsCtrl.GetAchivementsCodedText());
	}
}
