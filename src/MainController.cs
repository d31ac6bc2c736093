using UnityEngine;

/// <summary>
/// Runs one game: distances flown and walked, points, the time left, the energy pill's high,
/// cookies eaten and the menus at the end. ActivitiesStack, DiamondsCtrl and the menus are expected
/// on this same GameObject.
/// </summary>
public class MainController : MonoBehaviour {

	public const float START_TIME_MS = 10000f;
	public const int HIGH_CYCLES = 300;
	public const int COOKIES_TO_DROP = 10;

	public bool isPaused;
	public bool isAnyButtonPressed;
	public bool isHigh;
	public int highCyclesLeft;
	public int ateCookies;
	public long points;
	public float TimeLeftMs;

	public double distanceAll;
	public double distanceFly;
	public double distanceFlyTop;
	public double distanceWalk;
	public double distanceWalkHigh;
	public double distanceFlyFrontToBack;

	public GameObject highscoreBgObject;
	public GameObject highscoreHeaderTextObject;
	public GameObject highscoreBtnOkObject;

	private GameObject highscoreBg;
	private GameObject highscoreHeaderText;
	private GameObject highscoreBtnOk;

	private Pigeon pigeon;
	private ActivitiesStack activities;

	private static MainController instance;
	public static MainController Instance {
		get {
			if (instance == null) {
				Debug.LogError("MainController instance does not exist");
			}
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		pigeon = Pigeon.Instance;
		activities = GetComponent<ActivitiesStack>();

		isPaused = false;
		Time.timeScale = 1;
		activities.SetState(ActivitiesStack.ActivityState.GAME);
		TimeLeftMs = START_TIME_MS;
	}

	/// <summary>
	/// One step moves the world by the pigeon's speed; distances are kept in thousandths of it, the
	/// unit BackgroundController and CookiesController spawn by.
	/// </summary>
	void FixedUpdate () {
		if (pigeon.isEating || pigeon.isDead) {
			return;
		}

		double step = pigeon.speed / 1000.0;
		distanceAll += step;

		if (pigeon.isFlying) {
			distanceFly += step;
			if (pigeon.transform.position.y >= pigeon.maxPositionY - pigeon.maxPositionYmargin) {
				distanceFlyTop += step;
			}
			float rotation = pigeon.transform.eulerAngles.z;
			// Between 90 and 270 degrees the pigeon flies on its back.
			if (rotation > 90 && rotation < 270) {
				distanceFlyFrontToBack += step;
			}
		} else {
			distanceWalk += step;
			if (isHigh) {
				distanceWalkHigh += step;
			}
		}

		if (isHigh) {
			highCyclesLeft--;
			if (highCyclesLeft <= 0) {
				isHigh = false;
			}
		}

		TimeLeftMs -= 1000f / Constants.FPS;
		if (TimeLeftMs <= 0) {
			TimeLeftMs = 0;
			FinishGame();
		}
	}

	public void AddPoints (int pointsEarned, Vector3 position) {
		points += pointsEarned;
		BackgroundController.Instance.AddPointsEarned(position, pointsEarned);
	}

	public void AddTime (int timeMs) {
		TimeLeftMs += timeMs;
	}

	public void GetHigh () {
		isHigh = true;
		highCyclesLeft = HIGH_CYCLES;
	}

	public void AteCookie () {
		ateCookies++;
		UpdateCookieIndicator();
		if (ateCookies == COOKIES_TO_DROP) {
			ShowDropButton(true);
		}
	}

	public void UpdateCookieIndicator () {
		CookieIndicator.Instance.setProcentage(Mathf.Min(ateCookies, COOKIES_TO_DROP) / (float)COOKIES_TO_DROP);
	}

	public void ShowDropButton (bool show) {
		BtnDrop.Instance.MoveHorizontally(!show);
		CookieIndicator.Instance.MoveVertically(show);
	}

	public void PauseGame () {
		isPaused = true;
		Time.timeScale = 0;
		activities.SetState(ActivitiesStack.ActivityState.PAUSE);
	}

	public void ResumeGame () {
		isPaused = false;
		Time.timeScale = 1;
		activities.SetState(ActivitiesStack.ActivityState.GAME);
	}

	/// <summary>
	/// Stops the pigeon and offers to save it; the pigeon's death stops the steps above, so this
	/// runs once a life.
	/// </summary>
	public void FinishGame () {
		pigeon.isDead = true;
		pigeon.speed = 0;
		GetComponent<SaveMenu>().ShowMenu();
	}

	/// <summary>
	/// One diamond brings the pigeon back with the full time; without one the buy menu opens.
	/// </summary>
	public void SavePigeon () {
		DiamondsCtrl diamonds = GetComponent<DiamondsCtrl>();
		GetComponent<SaveMenu>().HideMenu();

		if (diamonds.GetDiamondsAmount() >= 1) {
			diamonds.AddDiamonds(-1);
			pigeon.isDead = false;
			pigeon.isHit = false;
			TimeLeftMs = START_TIME_MS;
			activities.SetState(ActivitiesStack.ActivityState.GAME);
		} else {
			GetComponent<BuyMenu>().ShowMenu();
		}
	}

	public void GoToEndMenu () {
		GetComponent<SaveMenu>().HideMenu();
		GetComponent<EndMenu>().ShowMenu();
	}

	public void GoToAchivementMenu (Constants.Achivements achivement) {
		GetComponent<NewAchivementMenu>().ShowMenu(achivement);
	}

	public void HideAchivementMenu () {
		GetComponent<NewAchivementMenu>().HideMenu();
		activities.SetState(ActivitiesStack.ActivityState.END_MENU);
	}

	public void GoToNewHighscoreMenu () {
		Vector3 position = new Vector3();
		// Like the other menus, the pieces spawn far left and RelativeToCamera brings them in.
		position.x = -5000f;

		highscoreBg = (GameObject)Instantiate(highscoreBgObject, position, transform.rotation);
		highscoreHeaderText = (GameObject)Instantiate(highscoreHeaderTextObject, position, transform.rotation);
		highscoreBtnOk = (GameObject)Instantiate(highscoreBtnOkObject, position, transform.rotation);

		activities.SetState(ActivitiesStack.ActivityState.HIGHSCORE_MENU);
	}

	public void HideNewHighscoreMenu () {
		if (highscoreBg != null) {
			Destroy(highscoreBg);
			Destroy(highscoreHeaderText);
			Destroy(highscoreBtnOk);
		}
		activities.SetState(ActivitiesStack.ActivityState.END_MENU);
	}
}
