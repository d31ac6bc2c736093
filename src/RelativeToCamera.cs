using UnityEngine;

/// <summary>
/// Keeps an object at marginX, marginY from the camera; CameraController moves every registered
/// object after it moves the camera.
/// </summary>
public class RelativeToCamera : MonoBehaviour {

	public float marginX;
	public float marginY;

	protected virtual void Start () {
		CameraController.Instance.AddRelativeObject(this);
	}

	// The camera moves registered objects; subclasses add their own work per frame here.
	protected virtual void Update () {
	}
}
