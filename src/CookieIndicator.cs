/*
 * Singleton indicator that moves its vertical camera margin by speedY on each physics step. It
 * moves toward bottomY while told to move down or while the pigeon is hit, and otherwise toward
 * topY. It shows a fill level by clipping the height of its sprite.
 */
using UnityEngine;

public class CookieIndicator : RelativeToCamera {

	public float topY = -300f;
	public float bottomY = -500f;
	public float speedY = 3f;

	private bool isMovingDown = false;

	private Pigeon pigeon;

	private static CookieIndicator instance;
	
	public static CookieIndicator Instance {
		get {
			if (instance == null) {
				Debug.LogError ("CookieIndicator instance does not exist");
			}
			return instance;
		}
	}

	protected override void Start () {
		base.Start ();
		pigeon = Pigeon.Instance;
		isMovingDown = false;
	}

	void Awake(){
		// Set in Awake so that other objects can read Instance from their Start.
		instance = this;
	}

	void FixedUpdate () {

		if(pigeon == null)
		{
			pigeon = Pigeon.Instance;
		}

		if(isMovingDown || (pigeon != null && pigeon.isHit))
		{

			if(marginY > bottomY)
			{
				marginY -= speedY;
				// Clamp so the margin stops exactly at the limit: -499 minus 3 gives -502, which
				// becomes -500.
				if(marginY < bottomY) marginY = bottomY;
			}		

		}else
		{
			if(marginY < topY)
			{
				marginY += speedY;
				if(marginY > topY) marginY = topY;
			}	
		}
	}

	protected override void Update() {
		base.Update();
	}

	public void MoveVertically(bool moveDown) {
		isMovingDown = moveDown;
	}

	public void setProcentage(float percent) {
		tk2dClippedSprite sprite = GetComponent<tk2dClippedSprite> ();
		sprite.ClipRect = new Rect (0,0,1,percent);
	}
}
