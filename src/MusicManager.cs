/*
 * Plays background music on one audio source and sound effects on two others, one for overlapping
 * one-shots and one for a single looping clip. Awake registers the static instance and loads both
 * volumes from PlayerPrefs, so other scripts should reach it only after that; SaveConfig writes
 * them back. Fades run as coroutines that move volume a step each frame until within 0.1 of the
 * target, then snap to it. The isMute flag blocks new playback but never blocks stopping.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MusicManager : MonoBehaviour {
	public AudioSource currentMusic;
	public AudioSource clipSource;
	public AudioSource clipLoopingSource;
	public bool isMute;
	private float musicVolume;
	private float sfxVolume;
	[System.NonSerialized]
	public static MusicManager instance;
	/// <summary>
	/// Defaults until Awake replaces them with saved or fallback values.
	/// </summary>
	public MusicManager() {
		musicVolume = 1f;
		sfxVolume = 1f;
	}

	public virtual void Awake() {
		instance = this;
		SetSfxVolume(PlayerPrefs.GetFloat("sfxVolume", 1f));
		// Music falls back to 0.75 and effects to 1 when nothing is saved.
		SetMusicVolume(PlayerPrefs.GetFloat("musicVolume", 0.75f));
	}

	public virtual void SaveConfig() {
		PlayerPrefs.SetFloat("sfxVolume", GetSfxVolume());
		PlayerPrefs.SetFloat("musicVolume", GetMusicVolume());
		PlayerPrefs.Save();
	}

	public virtual void FadeOutMusic() {
		StartCoroutine(_FadeOutMusic());
	}

	private IEnumerator _FadeOutMusic() {
		while (currentMusic.volume > 0.1f) {
			// Lerp by deltaTime removes a fraction of the remaining volume each frame, so the fade
			// slows near the end; at 60 fps, 1.0 drops about 1.7% per frame and reaches 0.1 after
			// roughly 137 frames, about 2.3 seconds.
			currentMusic.volume = Mathf.Lerp(currentMusic.volume, 0, Time.deltaTime);
			yield return null;
		}
		currentMusic.volume = 0;
	}

	public virtual void FadeInMusic() {
		StartCoroutine(_FadeInMusic());
	}

	private IEnumerator _FadeInMusic() {
		while (currentMusic.volume < musicVolume - 0.1f) {
			currentMusic.volume = Mathf.Lerp(currentMusic.volume, musicVolume, Time.deltaTime);
			yield return null;
		}
		currentMusic.volume = musicVolume;
	}

	public virtual void PlayMusic(AudioClip _music) {
		Debug.LogWarning((("_music = " + _music.name) + ", current = " + currentMusic.name) + " vol: " + musicVolume);
		// The clip name is compared, so asking again for the track already playing does not
		// restart it.
		if (isMute || currentMusic.isPlaying && _music.name == currentMusic.clip.name) {
			return;
		}
		if (currentMusic.isPlaying) {
			currentMusic.Stop();
		}
		currentMusic.clip = _music;
		currentMusic.volume = musicVolume;
		currentMusic.Play();
	}

	public virtual void PlayClip(AudioClip _clip) {
		if (isMute) {
			return;
		}
		clipSource.PlayOneShot(_clip, sfxVolume);
	}

	public virtual void PlayLoopClip(AudioClip _clip, bool _fadeIn) {
		if (isMute) {
			return;
		}
		clipLoopingSource.clip = _clip;
		clipLoopingSource.volume = sfxVolume;
		clipLoopingSource.Play();

		if (_fadeIn) {
			// Zeroed after Play so the coroutine ramps the loop up from silence.
			clipLoopingSource.volume = 0;
			StartCoroutine(_FadeInLoopClip());
		}
	}

	public virtual void StopLoopClip(bool _fadeOut) {
		// While muted the loop stops at once, without a fade.
		if (isMute) {
			clipLoopingSource.Stop();
			return;
		}
		if (_fadeOut) {
			StartCoroutine(_FadeOutLoopClip());
		} else {
			clipLoopingSource.Stop();
		}
	}

	private IEnumerator _FadeInLoopClip() {
		while (clipLoopingSource.volume < sfxVolume - 0.1f) {
			clipLoopingSource.volume = Mathf.Lerp(clipLoopingSource.volume, sfxVolume, Time.deltaTime);
			yield return null;
		}
		clipLoopingSource.volume = sfxVolume;
	}

	private IEnumerator _FadeOutLoopClip() {
		while (clipLoopingSource.volume > 0.1f) {
			clipLoopingSource.volume = Mathf.Lerp(clipLoopingSource.volume, 0, Time.deltaTime);
			yield return null;
		}
		clipLoopingSource.volume = 0;
		// The loop is stopped only once the fade has reached zero.
		clipLoopingSource.Stop();
	}

	public virtual void SetMusicVolume(float _vol) {
		currentMusic.volume = _vol;
		musicVolume = _vol;
	}

	public virtual void SetSfxVolume(float _vol) {
		// PlayOneShot also scales each one-shot by sfxVolume.
		clipSource.volume = _vol;
		clipLoopingSource.volume = _vol;
		sfxVolume = _vol;
	}

	public virtual float GetMusicVolume() {
		return musicVolume;
	}

	public virtual float GetSfxVolume() {
		return sfxVolume;
	}
}
