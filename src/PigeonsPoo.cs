/*
 * Falling poo that, once at or below y -330, asks BackgroundController to leave a sidewalk mark at
 * its position and then removes itself.
 */
using UnityEngine;

public class PigeonsPoo : MonoBehaviour {

	private float minY = -330f;

	void FixedUpdate () {
		if (this.transform.position.y <= minY) {
			BackgroundController.Instance.CreateSidewalkPoo(this.transform.position);
			Destroy (this.gameObject);
		}
	}
}
