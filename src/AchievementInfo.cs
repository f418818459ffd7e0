/*
 * Holds one achievement's data as a ScriptableObject; the constructor leaves every string empty,
 * sets points to -1 and marks it available, while progress and order stay 0.
 */
using UnityEngine;

[System.Serializable]
public class AchievementInfo : ScriptableObject {
	public string url;
	public string id;
	public int points;
	public string title;
	public string description;
	public string imageUrl;
	public string appId;
	public int progress;
	public int order;
	public bool isAvailable;
	public AchievementInfo() {
		url = string.Empty;
		id = string.Empty;
		points = -1;
		title = string.Empty;
		description = string.Empty;
		imageUrl = string.Empty;
		appId = string.Empty;
		isAvailable=true;
	}
}
