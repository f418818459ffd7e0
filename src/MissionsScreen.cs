/*
 * Shows up to three unfinished missions as prefab rows, plus a completed count. Which missions are
 * available is recomputed each time the screen is enabled.
 */
using UnityEngine;

[System.Serializable]
public class MissionsScreen : MonoBehaviour
{

	public Transform missionElementPrefab;
	public Transform elementsParent;
	public exSpriteFont completedLabel;
	
	/// <summary>
	/// Marks the first three incomplete achievements whose id does not start with "g" as available
	/// and clears every other flag; with five such entries, only the first three in list order are
	/// flagged.
	/// </summary>
	public static void UpdateMissionsAvailibility() 
	{
		UnityScript.Lang.Array items = AchievementsManager.GetAchievementsList();
		int counterAvailable = 0;
		foreach (AchievementInfo item in items) {
			item.isAvailable = false;
			
			if(item.id.StartsWith("g"))
				continue;			
			
			if (item.progress >= 100)
				continue;
			
			if(counterAvailable < 3)
			{
				item.isAvailable = true;
			}
			counterAvailable ++;
		}
	}
	
	public virtual void OnEnable ()
	{
		ClearMenu();
		
		// Must run before ShowMissions, which draws rows only for entries flagged here.
		UpdateMissionsAvailibility();	
		
		ShowMissions();					
	}
	
	public virtual void ClearMenu ()
	{
		var tagGameObjectArray = GameObject.FindGameObjectsWithTag("InGameMissionItem");
		foreach (GameObject missionItem in tagGameObjectArray)
						GameObject.Destroy(missionItem);
	}
	
	public virtual void ShowMissions ()
	{
		UnityScript.Lang.Array items = AchievementsManager.GetAchievementsList();
		int displayedCount = 0;
		int doneCount = 0;
		int totalCount = 0;
		
		// Ids starting with "g" are left out of both counts; rows are spaced 200 units apart, so
		// the third sits at y = -400.
		foreach (AchievementInfo item in items) {
			if(item.id.StartsWith("g"))
				continue;
			
			totalCount ++;
			if (item.progress >= 100) 
				doneCount ++;
			else if(item.isAvailable)
			{
				Transform row = (Transform) Instantiate(missionElementPrefab, Vector3.zero, Quaternion.identity);
				row.parent = elementsParent.transform;
				row.localPosition = new Vector3(0, 0-displayedCount*200, 0);
				MissionElement rowScript = (MissionElement) row.GetComponent(typeof(MissionElement));
				rowScript.descriptionLabel.text = item.description;
				rowScript.rewardLabel.text = "" + item.points;
				
				displayedCount++;
			}
		}
		completedLabel.text = "Completed: " + doneCount + "/" + totalCount;
	}
	
	public virtual void Main ()
	{
	}
	
}
