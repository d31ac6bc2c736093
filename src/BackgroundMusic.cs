using UnityEngine;

/// <summary>
/// Menu music. The first instance is kept across scenes; copies made by reloading the menu are
/// destroyed.
/// </summary>
public class BackgroundMusic : MonoBehaviour {

	private AudioSource audioSource;

	private static BackgroundMusic instance;
	// Null when the menu has not been loaded yet; callers check it.
	public static BackgroundMusic Instance {
		get {
			return instance;
		}
	}

	void Awake () {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		audioSource = GetComponent<AudioSource>();
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		if (Constants.IsSoundOn()) {
			PlayBgMusic();
		}
	}

	public void PlayBgMusic () {
		if (!audioSource.isPlaying) {
			audioSource.Play();
		}
	}

	public void StopBgMusic () {
		audioSource.Stop();
	}
}
