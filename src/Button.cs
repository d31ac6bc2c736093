/*
 * Base for tappable buttons built on TouchableObject. Pressing swaps to the pressed sprite and
 * plays the click sound if sound is on. Releasing restores the normal sprite and runs onClick, and
 * a cancel only restores the sprite. Subclasses switch looks by changing buttonImg and
 * buttonImgPressed.
 */
using UnityEngine;

public abstract class Button : TouchableObject {

	public tk2dSprite sprite;
	public AudioClip pressButtonSound;
	public string buttonImg = "btn_play";
	public string buttonImgPressed = "btn_play_pressed";

	private AudioSource audio;

	public override void Start () {
		base.Start ();
		sprite = this.GetComponent<tk2dSprite>();
	}
	
	public override void Update () {
		base.Update ();
	}

	public abstract void onClick ();

	public override void TouchDown () {
		base.TouchDown ();

		int spriteId = sprite.Collection.GetSpriteIdByName (buttonImgPressed);
		sprite.SetSprite (spriteId);
		
		bool isSoundOn = Constants.IsSoundOn ();
		// Read again on every press, and the clip is played at the camera's position.
		cam = Camera.main;

		if (cam != null && isSoundOn) {
			AudioSource.PlayClipAtPoint (pressButtonSound, cam.transform.position);
		}
	}


	public override void TouchUp () {
		base.TouchUp ();
		int spriteId = sprite.Collection.GetSpriteIdByName (buttonImg);
		sprite.SetSprite (spriteId);

		// onClick runs after the normal sprite is restored, so a handler that sets its own sprite,
		// as the sound button does, is not overwritten.
		onClick ();
	}

	public override void TouchDrag () {
		base.TouchDrag ();
		
		if (isDragging) {

		}
		
	}
	
	public override void TouchCanceled () {
		base.TouchCanceled ();
		
		int spriteId = sprite.Collection.GetSpriteIdByName (buttonImg);
		sprite.SetSprite (spriteId);
	}
	
}
