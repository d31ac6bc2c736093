/*
 * Plays a pigeon sound on the menu at random intervals, timed in milliseconds from Time.time.
 */
using UnityEngine;

public class PigeonMenu : MonoBehaviour {
    public AudioClip pigeonSound;
    public int soundEvetySecMin = 20;
    public int soundEvetySecMax = 40;
    
    private double nextSoundAtTimeMs;
    private bool isPlayingSound;
    
    void Start() {
        SetupNextSound();
    }
    
    void Update() {
        if (nextSoundAtTimeMs < Time.time * 1000) {
            PlayPigeonSound();
        }
    }
    
    public void SetupNextSound() {
        // The interval falls between the min and max seconds: Random.value 0.5 with 20 and 40
        // gives 30 s, or 30000 ms.
        double timeShift = (soundEvetySecMin + Random.value * (soundEvetySecMax - soundEvetySecMin)) * 1000;
        nextSoundAtTimeMs = Time.time * 1000 + timeShift;
        isPlayingSound = false;
    }
    
    public void PlayPigeonSound() {
        // Stops a replay until SetupNextSound schedules the next sound and clears the flag.
        if (isPlayingSound)
            return;
        
        isPlayingSound = true;
        
        Camera cam = Camera.main;
        bool allowSound = Constants.IsSoundOn();
        if (cam != null && allowSound) {
            Vector3 pos = cam.transform.position;
            pos.z = -7;
            AudioSource.PlayClipAtPoint(pigeonSound, pos);
        }
        SetupNextSound();
    }
}
