/*
 * Holds label, texture and transform references for showing an achievement's points, title,
 * description, progress and image.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementView : MonoBehaviour
{
    public UILabel pointsLabel;

    public UILabel titleLabel;

    public UILabel descriptionLabel;

    public UILabel progressLabel;

    public UITexture image;

    public Transform imageTransform;
}
