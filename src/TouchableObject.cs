/*
 * Turns raw touches into TouchDown, TouchUp, TouchDrag and TouchCanceled calls for this object.
 * Each frame HandleInput raycasts every touch at its world point. When the 2D collider hit belongs
 * to this object, it forwards the touch phase to the matching handler. Subclasses override the
 * virtual handlers and must call base to keep isDragging and fingerId correct.
 */
using UnityEngine;

public class TouchableObject : MonoBehaviour {

	public Camera cam;
	public bool isDragging;

	private bool isDebug = false;
	/// <summary>
	/// -1 means no finger is tracked; TouchDown sets it, and TouchUp or TouchCanceled clear it.
	/// </summary>
	private int fingerId = -1;

	public virtual void Start () {
		cam = Camera.main;
		isDragging = false;
	}
	
	public virtual void Update () {
		HandleInput ();
	}

	private void HandleInput () {

		if (cam == null) {
			return;
		}

		//Touch canceled
		if (Input.touches.Length <= 0 && isDragging && !Application.isEditor) {
			TouchCanceled();
		}

		foreach (Touch myTouch in Input.touches) {
			// A zero direction makes the ray test only the colliders at that single point.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint (myTouch.position), Vector2.zero);
			
			bool isColliderFound = false;
			if (hit.collider != null && hit.collider.gameObject != null) {
				isColliderFound = true;
				if (hit.collider.gameObject == this.gameObject) {
					if(myTouch.phase == TouchPhase.Began) {
						TouchDown();
						fingerId = myTouch.fingerId;
					} else if (myTouch.phase == TouchPhase.Ended) {
						TouchUp();
					} else if (myTouch.phase == TouchPhase.Moved) {
						TouchDrag();
					} else if (myTouch.phase == TouchPhase.Canceled) {
						TouchCanceled();
					}
				}
			}
			
			// The tracked finger cancels the press when it is over no collider at all; a finger
			// over another object's collider does not cancel it.
			if (!isColliderFound && this.fingerId == myTouch.fingerId) {
				TouchCanceled();
			}
		}

	}

	public virtual void TouchDown () {
		isDragging = true;
		if (this.isDebug) {
			Debug.Log ("Touch down!");
		}
	}
	
	
	public virtual void TouchUp () {
		isDragging = false;
		fingerId = -1;
		if (this.isDebug) {
			Debug.Log ("Touch up!");
		}
	}
	
	public virtual void TouchDrag () {
		if (isDragging) {
			if (this.isDebug) {
				Debug.Log ("Touch drag!");
			}
		}
	}

	public virtual void TouchCanceled () {
		isDragging = false;
		fingerId = -1;
		if (this.isDebug) {
			Debug.Log ("Touch canceled!");
		}
	}

	void OnMouseDown () {
	}
	
	
	void OnMouseUp () {
	}
	
	void OnMouseDrag () {
	}
	
	void OnMouseExit () {
	}
}
