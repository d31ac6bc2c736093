/*
 * Game button that drops poo once enough cookies are eaten, and slides itself between leftX and
 * rightX. FixedUpdate moves its RelativeToCamera margin by speedX per step toward the side chosen
 * by MoveHorizontally, but always to the left while the pigeon is hit. Update disables it while
 * the game is paused. A click resets the cookie count and hides the button through MainController.
 */
using UnityEngine;

public class BtnDrop : ButtonGame {

	private Pigeon pigeon;
	private MainController mainCtrl;
	private static BtnDrop instance;
	private RelativeToCamera relative;

	public float rightX = -540;
	public float leftX = -740;
	public float speedX = 3f;
	
	private bool isMovingLeft = true;

	public static BtnDrop Instance
	{
		get
		{
			if (instance == null)
			{
				Debug.LogError( "BtnDrop instance does not exist" );
			}
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}
	
	public override void Update () {
		base.Update ();

		isEnabled = !mainCtrl.isPaused;
	}

	void FixedUpdate () {
		// Example with speedX 3: moving right from -542 gives -539, clamped to -540; moving left
		// from -738 gives -741, clamped to -740.
		if (isMovingLeft || pigeon.isHit) {
			//Move Left
			if (relative.marginX > leftX) {
				relative.marginX -= speedX;
				if (relative.marginX < leftX) {
					relative.marginX = leftX;
				}
			}
		} else {
			//Move Right
			if (relative.marginX < rightX) {
				relative.marginX += speedX;
				if (relative.marginX > rightX) {
					relative.marginX = rightX;
				}
			}
		}
	}

	public override void Start () {
		mainCtrl = MainController.Instance;
		relative = this.GetComponent<RelativeToCamera> ();
		pigeon = Pigeon.Instance;
		base.Start ();
		// Set after base.Start so every run begins sliding left.
		isMovingLeft = true;
	}

	public void MoveHorizontally(bool moveLeft) {
		isMovingLeft = moveLeft;
	}

	public override void onClick () {
		// Clicks are ignored while the pigeon is hit or while ateCookies is below COOKIES_TO_DROP.
		if (pigeon.isHit) {
			return;
		}

		if (mainCtrl.ateCookies < MainController.COOKIES_TO_DROP) {
			return;
		}

		//Drop poo
		BackgroundController.Instance.DropPoo ();

		if (mainCtrl == null) {
			mainCtrl = MainController.Instance;
		}
		mainCtrl.ShowDropButton (false);
		mainCtrl.ateCookies = 0;
		mainCtrl.UpdateCookieIndicator ();
	}
}
