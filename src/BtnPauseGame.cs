/*
 * Pause button whose sprite follows MainController's paused flag. Update compares that flag with
 * the last value it drew, then swaps to the play images when paused and to the pause images when
 * running. Clicks toggle between PauseGame and ResumeGame.
 */
using UnityEngine;

public class BtnPauseGame : ButtonGame {

	public MainController mainCtrl;

	/// <summary>
	/// Last paused value drawn; because it starts false, the sprite is swapped only after the game
	/// first becomes paused.
	/// </summary>
	private bool isPausedState = false;
	
	public string imgPause = "btn_pause";
	public string imgPausePressed = "btn_pause_pressed";
	public string imgPlay = "btn_play_off";
	public string imgPlayPressed = "btn_play_off_pressed";

	public override void onClick () {
		TogglePause ();
	}

	public override void Update () {
		base.Update ();

		bool changeStates = false;

		if (mainCtrl == null) {
			mainCtrl = MainController.Instance;
		}

		if (mainCtrl.isPaused != isPausedState) {
			changeStates = true;
		}

		if (changeStates) {
			isPausedState = mainCtrl.isPaused;

			if (!mainCtrl.isPaused) {
				//Set images Pause
				buttonImg = imgPause;
				buttonImgPressed = imgPausePressed;
			} else {
				//Set images Play
				buttonImg = imgPlay;
				buttonImgPressed = imgPlayPressed;
			}

			// Only the normal image is applied now; the pressed image is shown by Button on the
			// next touch.
			int spriteId = sprite.Collection.GetSpriteIdByName (buttonImg);
			sprite.SetSprite (spriteId);
		}
	}

	public void TogglePause () {
		mainCtrl = MainController.Instance;
		
		if (mainCtrl.isPaused) {
			//Unpause game
			mainCtrl.ResumeGame();
		} else {
			//Paused game
			mainCtrl.PauseGame();
		}
	}
}
