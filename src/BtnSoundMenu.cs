/*
 * Sound toggle that flips the stored sound setting, starts or stops the background music to match,
 * and redraws itself with the on or off images. Start runs SetImages before base.Start, so the
 * correct sprite shows from the first frame.
 */
using UnityEngine;

public class BtnSoundMenu : Button {

	public string imgOn = "btn_sound";
	public string imgOnPressed = "btn_sound_pressed";
	public string imgOff = "btn_sound_off";
	public string imgOffPressed = "btn_sound_off_pressed";

	public override void Start () {
		SetImages ();
		base.Start ();
	}

	public override void Update () {
		base.Update ();
	}

	public override void onClick () {
		ToggleSound ();
	}

	public void ToggleSound () {
		//New value
		bool isSoundOnNew = !Constants.IsSoundOn ();

		BackgroundMusic bgMusic = BackgroundMusic.Instance;
		// BackgroundMusic may be absent in this scene; the new setting is still saved below.
		if (bgMusic != null) {
			if (isSoundOnNew) {
				//play sound
				bgMusic.PlayBgMusic();
			} else {
				//stop sound
				bgMusic.StopBgMusic();
			}
		}

		//Set value
		Constants.SetSoundEnabled (isSoundOnNew);

		//Set sprites
		SetImages();
	}

	public void SetImages () {
		//Image setting
		bool isOnSound = Constants.IsSoundOn();
		if (isOnSound) {
			//Set images On
			buttonImg = imgOn;
			buttonImgPressed = imgOnPressed;
		} else {
			//Set images Off
			buttonImg = imgOff;
			buttonImgPressed = imgOffPressed;
		}
		
		// Fetched here because Start calls SetImages before Button.Start assigns sprite.
		sprite = this.GetComponent<tk2dSprite>();
		int spriteId = sprite.Collection.GetSpriteIdByName (buttonImg);
		sprite.SetSprite (spriteId);
	}
}
