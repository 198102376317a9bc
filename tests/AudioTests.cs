using UnityEngine;
using Xunit;

// AudioHandler.Instance is made once and keeps running, so each test times from its own start.
public class AudioTests {

	static AudioClip Clip (string name, int seconds) {
		return AudioClip.Create (name, seconds * 1000, 1, 1000, false);
	}

	static AudioClip ClipAfter (AudioHandler audio, float seconds) {
		for (float t = 0; t < seconds; t += 0.25f) Engine.Frame (0.25f);
		return audio.audioSource.clip;
	}

	// changeTime is set before the handler's first frame, where Start reads it.
	static AudioClip[] PlayTracks (AudioHandler audio, int seconds) {
		audio.changeTime = 1;
		AudioClip[] tracks = { Clip ("a", seconds), Clip ("b", seconds) };
		audio.SetAudioTracks (tracks);
		return tracks;
	}

	[Fact]
	public void PlaylistMovesOnOnlyOnceATrackHasEndedAndWraps () {
		AudioHandler audio = AudioHandler.Instance;
		AudioClip[] tracks = PlayTracks (audio, 6);
		// ChangeTrack runs every second (first 5 s after Start): track 0 ends at 6 s, track 1
		// plays from 6 to 7 s on until 12 to 13 s.
		Assert.Same (tracks[0], audio.audioSource.clip);
		Assert.Same (tracks[0], ClipAfter (audio, 5.75f));
		Assert.Same (tracks[1], ClipAfter (audio, 1.75f));
		Assert.Same (tracks[1], ClipAfter (audio, 4.25f));
		Assert.Same (tracks[0], ClipAfter (audio, 2.25f));
	}

	[Fact]
	public void OneTimeClipResumesThePlaylistAndAnEffectLeavesTheMusic () {
		AudioHandler audio = AudioHandler.Instance;
		AudioClip[] tracks = PlayTracks (audio, 60);
		Assert.Contains ("shot", UiTests.Printed (() => audio.PlayEffect (Clip ("shot", 1))));
		Assert.Same (tracks[0], audio.audioSource.clip);
		Assert.True (audio.audioSource.isPlaying);

		AudioClip jingle = Clip ("jingle", 2);
		audio.PlayOneTime (jingle);
		Assert.Same (jingle, ClipAfter (audio, 1.75f));
		Assert.Same (tracks[1], ClipAfter (audio, 5.5f));

		audio.SetVolume (0.5f);
		Assert.Equal (0.5f, audio.audioSource.volume);
		audio.KillAudio ();
		Assert.False (audio.audioSource.isPlaying);
	}
}
