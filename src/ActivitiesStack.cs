/*
 * Keeps one shared record of which screen is in front, and turns the Escape key or a call to
 * GoBack into the matching back step for that screen. Menus write the state through SetState on
 * the single instance set in Awake. GoBack reads that state to pause, resume, leave the scene or
 * swap menus. The state is static, so it keeps its last value across scene loads until it is set
 * again.
 */
using UnityEngine;

public class ActivitiesStack : MonoBehaviour {

	public enum ActivityState {
		GAME,
		PAUSE,
		END_MENU,
		BUY_MENU,
		SAVE_ME_MENU,
		HIGHSCORE_MENU,
		ACHIVEMENT_MENU
	}

	/// <summary>
	/// Starts as GAME, so Escape pauses play until a menu sets another state.
	/// </summary>
	private static ActivityState state = ActivityState.GAME;
	private static MainController mainCtrl;
	private static ActivitiesStack instance;

	//public method to set private static instance to obtain the class
	public static ActivitiesStack Instance
	{
		get
		{
			if (instance == null)
			{
				Debug.LogError( "StackTrace: '{0}'" +  StackTraceUtility.ExtractStackTrace() );
				Debug.LogError( "MainController instance does not exist" );
			}
			
			return instance;
		}
	}
	
	//Sets new state
	public void SetState (ActivityState newState) {
		state = newState;
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		// Cached here; Update retries each frame if MainController had no instance yet at Start.
		mainCtrl = MainController.Instance;
	}
	
	void Update () {
		if (mainCtrl == null) {
			mainCtrl = MainController.Instance;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GoBack();
		} 
	}
	
	public void GoBack () {
		SaveMenu saveMenuCtrl = this.GetComponent<SaveMenu>();

		// GoBack never changes the state itself, so the state moves only when a menu calls
		// SetState.
		switch (state) {	
		case ActivityState.GAME:
			mainCtrl.PauseGame ();
			break;
		case ActivityState.PAUSE:
			mainCtrl.ResumeGame ();
			break;
		case ActivityState.END_MENU:
			//Go back to menu
			Application.LoadLevel("1_Menu");
			break;
		case ActivityState.BUY_MENU:
			// Both BuyMenu and SaveMenu are fetched with GetComponent, so they must sit on this
			// same GameObject.
			BuyMenu buyMenuCtrl = this.GetComponent<BuyMenu>();
			buyMenuCtrl.HideMenu();
			saveMenuCtrl.ShowMenu();
			break;
		// Backing out of the save-me menu removes it and moves on to the end menu.
		case ActivityState.SAVE_ME_MENU:
			saveMenuCtrl.HideMenu();
			mainCtrl.GoToEndMenu();
			break;
		case ActivityState.HIGHSCORE_MENU:
			mainCtrl.HideNewHighscoreMenu();
			break;
		case ActivityState.ACHIVEMENT_MENU:
			mainCtrl.HideAchivementMenu();
			break;
		}
	}
}
