/*
 * Explosion effect that follows a parent object, plays its sound once, scales with the parent's
 * size and fades both itself and the parent. It destroys itself once the parent is gone.
 */
using UnityEngine;

public class ExplosionObject : MonoBehaviour {

	public GameObject parent;
	public AudioClip explosionSnd;

	private float widthInit;
	private float heightInit;
	private float sizeRatio = 1.4f;
	private float speedDisapear = 0.02f;

	// Use this for initialization
	void Start () {
		Camera cam = Camera.main;
		bool isSoundOn = Constants.IsSoundOn ();
		
		if (cam != null && isSoundOn) {
			AudioSource.PlayClipAtPoint (explosionSnd, cam.transform.position);
		}

		// Base for scaling: scale equals parent size divided by this size times sizeRatio; a
		// parent 50 wide against 100 gives 0.5 × 1.4 = 0.7.
		widthInit = this.gameObject.renderer.bounds.size.x;
		heightInit = this.gameObject.renderer.bounds.size.y;
	}

	void FixedUpdate () {

		//Update position
		if (parent != null) {
			this.transform.position = parent.transform.position;
			this.transform.rotation = parent.transform.rotation;

			float newWidth = parent.renderer.bounds.size.x / widthInit * sizeRatio;
			float newHeight = parent.renderer.bounds.size.y / heightInit * sizeRatio;

			Vector3 scaleVector = new Vector3();
			scaleVector.z = 0;
			scaleVector.x = newWidth;
			scaleVector.y = newHeight;

			this.transform.localScale = scaleVector;

			tk2dSprite explosionSpr = this.GetComponent<tk2dSprite>();
			tk2dSprite parentSpr = parent.GetComponent<tk2dSprite>();
			Color c = explosionSpr.color;
			// Alpha drops 0.02 per fixed step, so from 1 it reaches 0 after 50 steps; the parent
			// takes this whole color, not only its alpha.
			c.a = c.a - speedDisapear;
			explosionSpr.color = c;
			parentSpr.color = c;
		} else {
			// Unity's null check also counts a destroyed parent as null, so the effect removes
			// itself once the parent is gone.
			Destroy (this.gameObject);
		}
	
	}
}
