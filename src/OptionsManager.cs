/*
 * Drives the options screen. Awake registers the static instance, copies the crazy-sounds flag
 * from Config and both volumes from MusicManager into its fields and sliders, and attaches the
 * slider handlers, so MusicManager.instance must exist by then. Each slider change pushes the new
 * value to MusicManager and saves it at once. Update polls the Facebook login and score-posting
 * states every frame and shows one button of each on/off pair.
 */
using UnityEngine;

[System.Serializable]
public class OptionsManager : MonoBehaviour {
	public UISlider mMusicSlider;
	public UISlider mSFXSlider;
	public UIButton mCrazySoundsOn;
	public UIButton mCrazySoundsOff;
	public Transform fbOnButton;
	public Transform fbOffButton;
	public Transform scoreOnButton;
	public Transform scoreOffButton;
	/// <summary>
	/// Mirrors Config.crazySoundsOn from Awake onward and drives which crazy-sounds button is
	/// shown.
	/// </summary>
	private bool mCrazySounds;
	private float mMusicVolume;
	private float mSFXVolume;
	private string userId;
	[System.NonSerialized]
	public static OptionsManager instance;
	public virtual void Awake() {
		instance = this;
		userId = ProfileManager.GetCurrentProfileName();
		var crazySounds = Config.crazySoundsOn;
		mCrazySounds = crazySounds;
		if (crazySounds) {
			mCrazySoundsOn.gameObject.SetActiveRecursively(true);
			mCrazySoundsOff.gameObject.SetActiveRecursively(false);
		} else {
			mCrazySoundsOn.gameObject.SetActiveRecursively(false);
			mCrazySoundsOff.gameObject.SetActiveRecursively(true);
		}
		// The volumes the game plays at, which MusicManager loads from PlayerPrefs.
		var musicVol = MusicManager.instance.GetMusicVolume();
		var sfxVol = MusicManager.instance.GetSfxVolume();
		mMusicVolume = musicVol;
		mSFXVolume = sfxVol;
		mMusicSlider.sliderValue = musicVol;
		mSFXSlider.sliderValue = sfxVol;
		// The handlers are attached only after the sliders hold the stored volumes.
		mMusicSlider.onValueChange = delegate {
			SetMusicVolume();
		};
		mSFXSlider.onValueChange = delegate {
			SetSFXVolume();
		};
	}

	public virtual void Update() {
		// Each check tests both state and current visibility, so SetActiveRecursively runs only
		// when a button must change, not every frame.
		if (FacebookiOSManager.IsLoggedIn() && fbOnButton.gameObject.active) {
			fbOnButton.gameObject.SetActiveRecursively(false);
		} else if (!FacebookiOSManager.IsLoggedIn() && !fbOnButton.gameObject.active) {
			fbOnButton.gameObject.SetActiveRecursively(true);
		}
		if (!FacebookiOSManager.IsLoggedIn() && fbOffButton.gameObject.active) {
			fbOffButton.gameObject.SetActiveRecursively(false);
		} else if (FacebookiOSManager.IsLoggedIn() && !fbOffButton.gameObject.active) {
			fbOffButton.gameObject.SetActiveRecursively(true);
		}
		// Read once so both score buttons act on the same value within a frame.
		var scoreManagerPostsScore = ScoreManager.ShouldPostScoreToFacebook();
		if (scoreManagerPostsScore && scoreOnButton.gameObject.active) {
			scoreOnButton.gameObject.SetActiveRecursively(false);
		} else if (!scoreManagerPostsScore && !scoreOnButton.gameObject.active) {
			scoreOnButton.gameObject.SetActiveRecursively(true);
		}
		if (!scoreManagerPostsScore && scoreOffButton.gameObject.active) {
			scoreOffButton.gameObject.SetActiveRecursively(false);
		} else if (scoreManagerPostsScore && !scoreOffButton.gameObject.active) {
			scoreOffButton.gameObject.SetActiveRecursively(true);
		}
	}

	public virtual bool CrazySounds() {
		return mCrazySounds;
	}

	/// <summary>
	/// Stores the flag under crazySoundsFlag through SaveManager; it neither writes Config nor
	/// switches the on/off buttons.
	/// </summary>
	public virtual void SetCrazySounds(bool _val) {
		mCrazySounds = _val;
		SaveManager.SetBool("crazySoundsFlag", mCrazySounds);
	}

	public virtual float GetMusicVolume() {
		return mMusicVolume;
	}

	public virtual void SetMusicVolume() {
		mMusicVolume = mMusicSlider.sliderValue;
		// Applied live to the audio and then saved where MusicManager loads it at start.
		MusicManager.instance.SetMusicVolume(mMusicVolume);
		MusicManager.instance.SaveConfig();
	}

	/// <summary>
	/// Returns the value last taken from the slider, or from MusicManager at Awake.
	/// </summary>
	public virtual float GetSFXVolume() {
		return mSFXVolume;
	}

	public virtual void SetSFXVolume() {
		mSFXVolume = mSFXSlider.sliderValue;
		// Saving writes the music volume as well, since SaveConfig stores both.
		MusicManager.instance.SetSfxVolume(mSFXVolume);
		MusicManager.instance.SaveConfig();
	}

	/// <summary>
	/// Flips the flag, saves it through Config, then shows the button matching the new state; for
	/// example, when it was on it becomes off and the off button shows.
	/// </summary>
	public virtual void ChanedCrazySoundsState() {
		mCrazySounds = !mCrazySounds;
		Config.crazySoundsOn = mCrazySounds;
		Config.SaveConfig();
		if (mCrazySounds) {
			mCrazySoundsOn.gameObject.SetActiveRecursively(true);
			mCrazySoundsOff.gameObject.SetActiveRecursively(false);
		} else {
			mCrazySoundsOn.gameObject.SetActiveRecursively(false);
			mCrazySoundsOff.gameObject.SetActiveRecursively(true);
		}
	}
}
