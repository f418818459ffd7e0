/*
 * Holds icon, title and coin sprites; AnimationEnded destroys the board's whole GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementBoard : MonoBehaviour
{
    public exSprite icon;

    public exSpriteFont title;

    public exSpriteFont coins;

    public void AnimationEnded()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
