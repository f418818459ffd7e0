/*
 * Label references for one high-score row: rank, nickname, score and time.
 */
using System;
using UnityEngine;

[Serializable]
public class HiscoreRow : MonoBehaviour
{
    public UILabel rankLabel;

    public UILabel nickLabel;

    public UILabel scoreLabel;

    public UILabel timeLabel;
}
