/*
 * Base class for tappable sprite buttons. Touch down shows the pressed sprite, sets
 * MainController's isAnyButtonPressed flag and plays a click sound if sound is on. Touch up
 * restores the normal sprite, runs the subclass's onClick and clears the flag. Cancel restores the
 * sprite and clears the flag without clicking. While isEnabled is false, each touch handler
 * returns at once.
 */
using UnityEngine;

public abstract class ButtonGame : TouchableObject {

	public string buttonImg = "btn_play";
	public string buttonImgPressed = "btn_play_pressed";

	public tk2dSprite sprite;

	public AudioClip pressButtonSound;
	private AudioSource audio;

	protected bool isEnabled = true;

	/// <summary>
	/// Every button shares this reference; Update fetches it again while it is null, so buttons
	/// that start before MainController exists still get it.
	/// </summary>
	private static MainController mainCtrl;

	public override void Start () {
		base.Start();
		sprite = GetComponent<tk2dSprite>();
		mainCtrl = MainController.Instance;
	}

	public override void Update()
	{	
		base.Update();
		
		if(mainCtrl == null)
		{
			mainCtrl = MainController.Instance;
		}

	}

	public override void TouchDown () {
		
		if(!isEnabled) return;
		
		base.TouchDown ();
		int nextSprite = sprite.Collection.GetSpriteIdByName(buttonImgPressed);
		sprite.SetSprite(nextSprite);

		mainCtrl.isAnyButtonPressed = true;

		//sound button
		bool isSoundOn = Constants.IsSoundOn();
		cam = Camera.main;
		if (cam != null && isSoundOn) {
			AudioSource.PlayClipAtPoint(pressButtonSound, cam.transform.position);
		}	
	}
	
	public override void TouchUp () {

		if(!isEnabled) return;
		
		base.TouchUp ();
		int nextSprite = sprite.Collection.GetSpriteIdByName(buttonImg);
		sprite.SetSprite(nextSprite);
		// onClick runs before the flag is cleared, so the click handler still sees
		// isAnyButtonPressed as true.
		onClick ();

		mainCtrl.isAnyButtonPressed = false;
	}
	
	public override void TouchDrag () {

		if(!isEnabled) return;

		base.TouchDrag ();
		
		if(isDragging)
		{

		}
	}
	
	public override void TouchCanceled () {
		
		if(!isEnabled) return;

		base.TouchCanceled ();
		int nextSprite = sprite.Collection.GetSpriteIdByName(buttonImg);
		sprite.SetSprite(nextSprite);

		mainCtrl.isAnyButtonPressed = false;
	}

	public abstract void onClick();

}
