/*
 * Eaten on trigger contact with the object named Pigeon.Name: it destroys itself, plays its sound
 * if enabled, and credits MainController.
 */
using UnityEngine;

public class Cookie : MonoBehaviour {

	private const int pointPerCookie = 1;
	private const int timeMsPerCookie = 200;

	public AudioClip soundEating;

	void OnTriggerEnter2D(Collider2D other) {
		MainController main = MainController.Instance;

		if (main != null && string.Equals(other.gameObject.name, Pigeon.Name, System.StringComparison.Ordinal)) {
			// Destroy takes effect at frame end, so this.transform is still readable in the calls
			// below.
			Destroy (this.gameObject);

			bool soundOn = Constants.IsSoundOn ();
			Camera cam = Camera.main;
			if (cam != null && soundOn) {
				AudioSource.PlayClipAtPoint(soundEating, cam.transform.position);
			}

			main.AteCookie();
			main.AddPoints(pointPerCookie, this.transform.position);
			main.AddTime(timeMsPerCookie);
		}
	}
}
