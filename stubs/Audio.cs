// Stand-in for the Unity 4 engine API: sound clips and audio sources. There is no speaker; every
// play prints "sound: <clip name>".
using System;

namespace UnityEngine {

	public class AudioClip : Object {
		/// <summary>Seconds.</summary>
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		private bool playing;
		private float startedAt;

		/// <summary>From Play until Stop or, unless looping, until the clip's length has passed.</summary>
		public bool isPlaying {
			get {
				if (!playing) {
					return false;
				}
				return loop || (clip != null && Time.time - startedAt < clip.length);
			}
		}

		public void Play() {
			Print(clip);
			playing = true;
			startedAt = Time.time;
		}

		public void Stop() {
			playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Print(clip);
		}

		private static void Print(AudioClip clip) {
			Console.WriteLine("sound: " + (clip != null ? clip.name : "(none)"));
		}
	}
}
