/*
 * Plays background music from a track list, moving on to the next clip when the current one has
 * finished, and also plays single clips and sound effects on the same source. The Instance getter
 * creates a persistent GameObject with its own AudioSource the first time it is read.
 * SetAudioTracks resets to the first track and starts playback, while ChangeTrack, run repeatedly
 * from Start, advances only when nothing is playing.
 */
using UnityEngine;

public class AudioHandler : MonoBehaviour {

	public AudioSource audioSource;
	public AudioClip[] audioTracks;
	private int currentTrack;
	public float changeTime = 30;

	private static AudioHandler instance = null;
	public static AudioHandler Instance {
		get {
			if(instance == null) {
				Debug.Log ("Starte Audio System.");
				GameObject gameObject = new GameObject();
				instance = gameObject.AddComponent<AudioHandler>();
				instance.audioSource = gameObject.AddComponent<AudioSource>();
				gameObject.name = "AudioHandler";
				DontDestroyOnLoad(gameObject);
			}

			return instance;
		}
	}

	public void SetVolume(float vol) {
		audioSource.volume = vol;
	}

	public void KillAudio() {
		audioSource.Stop ();
	}

	public void PlayAudio() {
		Debug.Log ("AudioSource:" + audioSource);
		if (audioSource != null && audioSource.isPlaying) {
			KillAudio();
		}

		// currentTrack must be a valid index into audioTracks here.
		audioSource.clip = audioTracks [currentTrack];
		audioSource.Play ();
	}

	public void PlayEffect(AudioClip sfx) {
		audioSource.PlayOneShot (sfx);
	}

	public void PlayOneTime(AudioClip audioTrack) {

		audioSource.Stop ();
		audioSource.clip = audioTrack;
		audioSource.Play ();
	}

	public void SetAudioTracks(AudioClip[] tracks) {

		audioTracks = tracks;
		currentTrack = 0;

		PlayAudio ();
	}

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	void Start () {
		// The first check runs after 5 seconds, then every changeTime seconds.
		InvokeRepeating ("ChangeTrack", 5f, changeTime);
	}

	void ChangeTrack() {
		Debug.Log ("AudioSource:" + audioSource + " tracks:" + audioTracks);
		Debug.Log ("Attempting to change Track. Currently running:" + audioSource.isPlaying);
		if (audioSource.isPlaying) {
			Debug.Log (" Tracks in queue:" + audioTracks.Length);
		}

		if (!audioSource.isPlaying && audioTracks.Length > 0) {
			Debug.Log ("Changing Track...");
			currentTrack++;

			// With 3 tracks, index 2 advances to 3 and wraps back to 0.
			if (currentTrack >= audioTracks.Length) {
				currentTrack = 0;
			}

			PlayAudio ();
		}
	}
}
