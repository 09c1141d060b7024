using UnityEngine;

/// <summary>
/// Sound effects by clip name, on the object named "AudioManager" whose AudioSource also plays the
/// music. Clips are loaded from Resources under "Audio/".
/// </summary>
public class AudioManagerS : MonoBehaviour {
	public static AudioManagerS Instance { get; private set; }

	public AudioSource mLoopSource;

	void Awake() {
		Instance = this;
	}

	public void PlaySFX(string name, float volume) {
		GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Audio/" + name), volume);
	}

	public void PlayLoopSFX(string name, float volume) {
		mLoopSource.clip = Resources.Load<AudioClip>("Audio/" + name);
		mLoopSource.loop = true;
		mLoopSource.volume = volume;
		mLoopSource.Play();
	}
}
