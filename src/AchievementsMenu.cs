/*
 * Every frame, reads Achievements.overallProgress as a 0–1 value and shows it as a rounded
 * percentage label and as a chart bar up to 300 units wide.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementsMenu : MonoBehaviour
{
    public Transform achievementPrefab;

    public void Update()
    {
        float overallProgress = Achievements.overallProgress;
        exSpriteFont completenessLabel = GameObject.Find("LabelCompleteness").GetComponent<exSpriteFont>();
        exSprite chartBar = GameObject.Find("GFX_ChartBG").GetComponent<exSprite>();
        // Example: progress 0.456 gives the label "46%" and a bar width of 137.
        completenessLabel.text = Math.Round(overallProgress * 100.0, 0) + "%";
        chartBar.width = (float)Math.Round(overallProgress * 300.0, 0);
    }
}
