// Stand-in for the MoPub ads plugin: interstitial ads (printed, never shown) and the
// quit-on-back listener of the menu scene.
using System;
using UnityEngine;

public class MoPubAd {
	private static readonly MoPubAd instance = new MoPubAd();

	public static MoPubAd Instance {
		get { return instance; }
	}

	public void ShowInterstatitialAd() {
		Console.WriteLine("ad: an interstitial would show here");
	}
}

/// <summary>While listening, Escape quits the application.</summary>
public class MoPubAdQuitOnExit : MonoBehaviour {
	private bool isListening;

	public static MoPubAdQuitOnExit Instance { get; private set; }

	void Awake() {
		Instance = this;
		isListening = true;
	}

	void Update() {
		if (isListening && Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	/// <summary>Stops listening.</summary>
	public void OnDisable() {
		isListening = false;
	}

	internal static void ResetState() {
		Instance = null;
	}
}
