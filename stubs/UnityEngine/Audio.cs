// Stand-in for UnityEngine's audio types: AudioSource keeps clip, volume, pitch, loop and mute and whether it plays; no sound output.
namespace UnityEngine {

	public class AudioClip : Object {
		// Seconds.
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;

		bool playing;
		float startTime;

		// True from Play until Stop; a clip that does not loop also stops once its length has
		// played (at the speed given by pitch).
		public bool isPlaying {
			get {
				if (!playing) {
					return false;
				}
				if (loop || clip == null) {
					return true;
				}
				return (Time.realtimeSinceStartup - startTime) * Mathf.Abs(pitch) <= clip.length;
			}
		}

		public void Play() {
			playing = true;
			startTime = Time.realtimeSinceStartup;
		}

		public void Stop() {
			playing = false;
		}

		// Plays the clip over whatever plays now; without sound output nothing remains of it.
		public void PlayOneShot(AudioClip clip) {
		}
	}

	public class AudioListener : Behaviour {
	}
}
