/*
 * Click handlers for the high-score screen, each calling a HiscoresTable. The all-time, daily and
 * weekly buttons set the period, go back to page 0 and reload world scores. The world button
 * reloads page 0 in the current period, and next or previous change the page and reload. Friends
 * and local switch to those lists, back loads the MainMenu scene, and the GC button does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class AllTimeButton : MonoBehaviour
{
    public HiscoresTable hiscoresTable;

    public void OnClick()
    {
        this.hiscoresTable.SetScoresAllTime();
        // The page is reset before loading because LoadWorldScores requests the table's current
        // page; without the reset, a new period would open on the old page number.
        this.hiscoresTable.ResetToFirstPage();
        this.hiscoresTable.LoadWorldScores();
    }
}

[Serializable]
public class DailyButton : MonoBehaviour
{
    public HiscoresTable hiscoresTable;

    public void OnClick()
    {
        this.hiscoresTable.SetScoresDaily();
        this.hiscoresTable.ResetToFirstPage();
        this.hiscoresTable.LoadWorldScores();
    }
}

[Serializable]
public class FriendsButton : MonoBehaviour
{
    public HiscoresTable hiscoresTable;

    public void OnClick()
    {
        this.hiscoresTable.LoadFriendsScores();
    }
}

[Serializable]
public class GCButton : MonoBehaviour
{
    public HiscoresTable hiscoresTable;

    public void OnClick()
    {
    }
}

[Serializable]
public class HiscoresBackButton : MonoBehaviour
{
    public void OnClick()
    {
        Application.LoadLevel("MainMenu");
    }
}

[Serializable]
public class LocalButton : MonoBehaviour
{
    public HiscoresTable hiscoresTable;

    public void OnClick()
    {
        this.hiscoresTable.LoadLocalScores();
    }
}

[Serializable]
public class NextScores : MonoBehaviour
{
    public HiscoresTable hiscoresTable;

    public void OnClick()
    {
        // The page is changed before loading because the request reads it. NextPage has no upper
        // bound.
        this.hiscoresTable.NextPage();
        this.hiscoresTable.LoadWorldScores();
    }
}

[Serializable]
public class PrevScores : MonoBehaviour
{
    public HiscoresTable hiscoresTable;

    public void OnClick()
    {
        // PrevPage stays at 0, so on the first page this just reloads page 0.
        this.hiscoresTable.PrevPage();
        this.hiscoresTable.LoadWorldScores();
    }
}

[Serializable]
public class WeeklyButton : MonoBehaviour
{
    public HiscoresTable hiscoresTable;

    public void OnClick()
    {
        this.hiscoresTable.SetScoresWeekly();
        this.hiscoresTable.ResetToFirstPage();
        this.hiscoresTable.LoadWorldScores();
    }
}

[Serializable]
public class WorldButton : MonoBehaviour
{
    public HiscoresTable hiscoresTable;

    public void OnClick()
    {
        this.hiscoresTable.ResetToFirstPage();
        this.hiscoresTable.LoadWorldScores();
    }
}
