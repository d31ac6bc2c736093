/*
 * Eaten when the object named Pigeon.Name touches it, adding one to the achievement pill count, 2
 * points, a GetHigh call and 1000 ms of time.
 */
using UnityEngine;

public class EcstasyPill : MonoBehaviour {
	private const int pointPerPill = 2;
	private const int timeMsPerPill = 1000;

	public AudioClip soundEating;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		MainController main = MainController.Instance;
		
		if (main != null && string.Equals(other.gameObject.name, Pigeon.Name, System.StringComparison.Ordinal)) {
			Destroy (this.gameObject);

			bool soundOn = Constants.IsSoundOn ();
			Camera cam = Camera.main;
			if (cam != null && soundOn) {
				AudioSource.PlayClipAtPoint(soundEating, cam.transform.position);
			}

			Pigeon pigeon = Pigeon.Instance;
			// A hit pigeon still removes the pill and hears the sound but gets no count, points or
			// time; a missing Pigeon instance counts as not hit.
			if (pigeon != null && pigeon.isHit == true) {
				return;
			}
			AchivementsCtrl.Instance.tookEnergyPills++;
			main.AddPoints (pointPerPill, this.transform.position);
			main.GetHigh ();
			main.AddTime (timeMsPerPill);
		}
	}
}
