/*
 * Builds a scrolling high-score list. A load can fetch world scores from ScoreManager for the
 * current period and page, local scores, or Facebook friends' scores. Each load cancels a request
 * still running, shows the loading indicator, clears the rows and passes ScoresRecieved as the
 * callback. ScoresRecieved adds one row per score going downward, hides the indicator and resets
 * the draggable panel. Period and paging buttons are shown only for world scores.
 */
using System;
using UnityEngine;

using UnityScript.Lang;

[Serializable]
public class HiscoresTable : MonoBehaviour
{
    /// <summary>
    /// Row n is placed at y = firstRowOffset - n * rowOffset: row 0 at 80, row 1 at 18, row 2 at
    /// -44.
    /// </summary>
    public float rowOffset = 62f;

    public float firstRowOffset = 80f;

    public Transform scoreRowPrefab;

    public Transform loadingIndicator;

    /// <summary>
    /// True from the start of a load until ScoresRecieved runs; a new load cancels the running
    /// request while it is set.
    /// </summary>
    private bool loadingScore;

    /// <summary>
    /// Rows added since the last ClearTable; it sets both each row's position and its rank.
    /// </summary>
    private int rowsCount;

    private string currentScoresWhen;

    public UIButton buttonDaily;

    public UIButton buttonWeekly;

    public UIButton buttonAllTime;

    public UIButton next25Button;

    public UIButton prev25Button;

    public UIButton gcButton;

    private int currentPage;

    /// <summary>
    /// Page size sent with world requests and used to work out ranks.
    /// </summary>
    private int scoresPerPage = 25;

    public void Start()
    {
        AdUnionInstance.instance.HideBanner();
        // FadeOut lowers the overlay's alpha, revealing the scene over half a second.
        FadeInOut.instance.FadeOut(0.5f);
        this.SetScoresAllTime();
        this.LoadWorldScores();
    }

    public void SetScoresAllTime()
    {
        this.currentScoresWhen = ScoreManager.SCORE_WHEN_ALLTIME;
        // The button for the active period is disabled so it cannot be clicked again, and the
        // other two are enabled.
        this.buttonAllTime.isEnabled = false;
        this.buttonWeekly.isEnabled = true;
        this.buttonDaily.isEnabled = true;
    }

    public void SetScoresWeekly()
    {
        this.currentScoresWhen = ScoreManager.SCORE_WHEN_WEEKLY;
        this.buttonAllTime.isEnabled = true;
        this.buttonWeekly.isEnabled = false;
        this.buttonDaily.isEnabled = true;
    }

    public void SetScoresDaily()
    {
        this.currentScoresWhen = ScoreManager.SCORE_WHEN_DAILY;
        this.buttonAllTime.isEnabled = true;
        this.buttonWeekly.isEnabled = true;
        this.buttonDaily.isEnabled = false;
    }

    public void ResetToFirstPage()
    {
        this.currentPage = 0;
    }

    public void NextPage()
    {
        this.currentPage++;
    }

    public void PrevPage()
    {
        // Keeps the page index from going below 0.
        if (this.currentPage == 0)
        {
            return;
        }
        this.currentPage--;
    }

    /// <summary>
    /// Turns an age in seconds into a phrase using the largest non-zero unit, rounded down: 45
    /// gives "few seconds ago", 7500 gives "2 hours ago", 90000 gives "1 day ago". Zero or negative
    /// gives an empty string.
    /// </summary>
    public static string GetTimeString(int _interval)
    {
        string fewSecondsAgo = "few seconds ago";
        string minAgo = " min ago";
        string hourAgo = " hour ago";
        string hoursAgo = " hours ago";
        string dayAgo = " day ago";
        string daysAgo = " days ago";
        string result;
        if (_interval > 0)
        {
            int days = (int)(_interval / 86400f);
            int hours = (int)(_interval / 3600f);
            int minutes = (int)(_interval / 60f);
            result = ((days == 0) ? ((hours == 0) ? ((minutes != 0) ? (minutes + minAgo) : fewSecondsAgo) : ((hours == 1) ? (hours + hourAgo) : (hours + hoursAgo))) : ((days == 1) ? (days + dayAgo) : (days + daysAgo)));
        }
        else
        {
            result = string.Empty;
        }
        return result;
    }

    public void Update()
    {
    }

    public void OnDestroy()
    {
        // Cancels any score request still running when the table is destroyed.
        ScoreManager.CancelScoreRequest();
    }

    public void ScoresRecieved(UnityScript.Lang.Array _scores)
    {
        // A null list still ends the load: the flag is cleared, the indicator hidden and the panel
        // reset.
        if (_scores != null)
        {
            foreach (ScoreInfo scoreInfo in _scores)
            {
                Transform row = (Transform)UnityEngine.Object.Instantiate(this.scoreRowPrefab, Vector3.zero, Quaternion.identity);
                row.parent = base.transform;
                row.localPosition = new Vector3(0f, this.firstRowOffset - this.rowsCount * this.rowOffset, 0f);
                HiscoreRow hiscoreRow = (HiscoreRow)row.GetComponent(typeof(HiscoreRow));
                // Rank is page * 25 + row index + 1; on page 2 the third row (rowsCount 2) shows
                // 53.
                hiscoreRow.rankLabel.text = string.Empty + (this.currentPage * this.scoresPerPage + this.rowsCount + 1);
                hiscoreRow.nickLabel.text = scoreInfo.nickname;
                hiscoreRow.scoreLabel.text = string.Empty + scoreInfo.score;
                // The age comes from the score's current-time field minus its time field, read as
                // seconds by GetTimeString.
                hiscoreRow.timeLabel.text = HiscoresTable.GetTimeString(scoreInfo.timeNow - scoreInfo.time);
                this.rowsCount++;
            }
        }
        this.loadingScore = false;
        this.loadingIndicator.gameObject.SetActiveRecursively(false);
        ((UIDraggablePanel)this.transform.GetComponent(typeof(UIDraggablePanel))).ResetPosition();
    }

    public void ClearTable()
    {
        // Rows are found by tag, so the row prefab must carry the "HiscoreRow" tag to be cleared.
        GameObject[] rows = GameObject.FindGameObjectsWithTag("HiscoreRow");
        for (int i = 0; i < rows.Length; i++)
        {
            UnityEngine.Object.Destroy(rows[i]);
        }
        // Resetting the count makes the next batch start at the top position with rank 1 of its
        // page.
        this.rowsCount = 0;
        ((UIDraggablePanel)this.transform.GetComponent(typeof(UIDraggablePanel))).ResetPosition();
    }

    public void LoadLocalScores()
    {
        // Only one request at a time feeds the table: the older one is cancelled first.
        if (this.loadingScore)
        {
            ScoreManager.CancelScoreRequest();
        }
        this.loadingScore = true;
        this.loadingIndicator.gameObject.SetActiveRecursively(true);
        this.ClearTable();
        ScoreManager.GetLocalScores(ScoreManager.DEFAULT_SCORE_CATEGORY, new FacebookiOSManager.ScoresCallback(this.ScoresRecieved));
        // Local scores have no period or paging, so those buttons are hidden.
        this.buttonDaily.gameObject.SetActiveRecursively(false);
        this.buttonWeekly.gameObject.SetActiveRecursively(false);
        this.buttonAllTime.gameObject.SetActiveRecursively(false);
        this.next25Button.gameObject.SetActiveRecursively(false);
        this.prev25Button.gameObject.SetActiveRecursively(false);
    }

    public void LoadWorldScores()
    {
        if (this.loadingScore)
        {
            ScoreManager.CancelScoreRequest();
        }
        this.loadingScore = true;
        this.loadingIndicator.gameObject.SetActiveRecursively(true);
        this.ClearTable();
        // The request carries page index, page size, category and period; its results arrive in
        // ScoresRecieved.
        ScoreManager.GetScores(this.currentPage, this.scoresPerPage, ScoreManager.DEFAULT_SCORE_CATEGORY, this.currentScoresWhen, new FacebookiOSManager.ScoresCallback(this.ScoresRecieved));
        this.buttonDaily.gameObject.SetActiveRecursively(true);
        this.buttonWeekly.gameObject.SetActiveRecursively(true);
        this.buttonAllTime.gameObject.SetActiveRecursively(true);
        this.next25Button.gameObject.SetActiveRecursively(true);
        this.prev25Button.gameObject.SetActiveRecursively(true);
    }

    public void LoadFriendsScores()
    {
        if (this.loadingScore)
        {
            ScoreManager.CancelScoreRequest();
        }
        this.loadingScore = true;
        this.loadingIndicator.gameObject.SetActiveRecursively(true);
        this.ClearTable();
        // Friends' scores come from the Facebook manager and have no period or page, so the
        // matching buttons are hidden below.
        FacebookiOSManager.GetScoreForUserAndFriends(new FacebookiOSManager.ScoresCallback(this.ScoresRecieved));
        this.buttonDaily.gameObject.SetActiveRecursively(false);
        this.buttonWeekly.gameObject.SetActiveRecursively(false);
        this.buttonAllTime.gameObject.SetActiveRecursively(false);
        this.next25Button.gameObject.SetActiveRecursively(false);
        this.prev25Button.gameObject.SetActiveRecursively(false);
    }
}
