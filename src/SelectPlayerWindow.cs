/*
 * Keeps a popup list in step with ProfileManager: Start hooks selection changes and fills the
 * list, and Update refills it whenever the current profile index differs from the one last seen.
 * Picking an entry finds its index by name and makes that profile current only if it differs.
 */
using UnityEngine;

[System.Serializable]
public class SelectPlayerWindow : MonoBehaviour {
	public UIPopupList profileSelection;
	private int lastProfile;
	public SelectPlayerWindow() {
		lastProfile = -1;
	}

	public virtual void Start() {
		profileSelection.onSelectionChange = delegate {
			OnProfileChange();
		};
		UpdateProfiles();
	}

	public virtual void UpdateProfiles() {
		// Cleared first so refilling after a profile change leaves no stale names.
		profileSelection.items.Clear();
		UnityScript.Lang.Array profileNames = ProfileManager.GetProfilesArray();
		foreach (string profileName in profileNames) {
			profileSelection.items.Add(profileName);
		}
		// A negative index means no current profile, so the selection is left unchanged.
		if (ProfileManager.GetCurrentProfileIndex() >= 0) {
			profileSelection.selection = (string)profileNames[ProfileManager.GetCurrentProfileIndex()];
		}
		lastProfile = ProfileManager.GetCurrentProfileIndex();

	}
	public virtual void OnProfileChange() {
		UnityScript.Lang.Array profileNames = ProfileManager.GetProfilesArray();
		var i = 0;
		foreach (string profileName in profileNames) {
			// Matching is by name, so with duplicate names the first one wins.
			if (profileName == profileSelection.selection) {
				if (i != ProfileManager.GetCurrentProfileIndex()) {
					ProfileManager.SetCurrentProfile(i);
				}
				break;
			}
			i++;
		}
	}

	public virtual void Update() {
		if (lastProfile != ProfileManager.GetCurrentProfileIndex()) {
			UpdateProfiles();
		}
	}
}
