using System;

/// <summary>
/// Overall achievement progress for the achievements screen.
/// </summary>
[Serializable]
public class Achievements
{
	/// <summary>
	/// The share, from 0 to 1, of the achievements (ids starting with "grp") that are unlocked.
	/// </summary>
	public static float overallProgress
	{
		get
		{
			int count = 0;
			int unlocked = 0;
			foreach (AchievementInfo info in AchievementsManager.GetAchievementsList())
			{
				if (!info.id.StartsWith("grp"))
					continue;
				count++;
				if (info.progress >= 100)
					unlocked++;
			}
			return count == 0 ? 0 : (float)unlocked / count;
		}
	}
}
