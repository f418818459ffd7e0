/*
 * Holds the four text labels of one score row: rank, nick, score and time.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InGameScoreRow : MonoBehaviour
{
	public exSpriteFont rankLabel;
	public exSpriteFont nickLabel;
	public exSpriteFont scoreLabel;
	public exSpriteFont timeLabel;
}
