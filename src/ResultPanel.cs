/*
 * Keeps a per-stage top-three score table in save data, shows it with the current score on a
 * result panel and, when the social platform is logged in, reports the best stored score to the
 * stage's leaderboard and shows the global rank. ResultUpdate does the local work and starts the
 * report. The report callback sets isSubmitFinished, which Update polls to call
 * GetLeaderBoardRank. If the loaded leaderboard still holds a lower score than submitScore,
 * tryAgain waits a second and reports again, so report and load repeat until the loaded score
 * reaches the submitted one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class ResultPanel : MonoBehaviour {
    public UnityEngine.UI.Text score;
    public UnityEngine.UI.Text rank1;
    public UnityEngine.UI.Text rank2;
    public UnityEngine.UI.Text rank3;
    public UnityEngine.UI.Text rank1Text;
    public UnityEngine.UI.Text rank2Text;
    public UnityEngine.UI.Text rank3Text;
    public UnityEngine.UI.Text globalRank;
    public UnityEngine.UI.Text globalRankText;
    /// <summary>
    /// Set by the report callback and cleared at the start of GetLeaderBoardRank, so each
    /// successful report leads to one leaderboard load from Update.
    /// </summary>
    bool isSubmitFinished = false;
    /// <summary>
    /// The score last reported; the loaded local score must reach it before the global rank is
    /// shown.
    /// </summary>
    long submitScore;
    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update() {

        // The panel hides itself outside endless mode and on stage 5 with id 7; the rest of this
        // Update still runs for the current frame.
        if(SystemManagerSingleton.gameMode != GAMEMODE.ENDLESS){
            this.gameObject.SetActive (false);
        }
            
        
        if (SystemManagerSingleton.stageNo == 5 && SystemManagerSingleton.stageId == 7)
        {
            this.gameObject.SetActive(false);
        }

        if(isSubmitFinished)
        {
            GetLeaderBoardRank(SingletonMonoBehaviour<SystemManagerSingleton>.Instance.leaderBoardList["leaderboard" + (SystemManagerSingleton.stageNo + 1)]);

        }
    }
    public void ResultUpdate()
    {
        // Clamps the score to 1..99999, e.g. 120000 becomes 99999 and 0 becomes 1; the lower bound
        // keeps a real score above the zeros used when no table is saved.
        SystemManagerSingleton.score = Mathf.Min(SystemManagerSingleton.score, 99999);
        SystemManagerSingleton.score = Mathf.Max(SystemManagerSingleton.score, 1);

        // The table is saved as three comma-separated values under "Ranking" plus the stage
        // number; an empty string means no table yet, leaving slots 0..2 at zero, so the new score
        // lands in slot 3.
        string rankList = Garvevik.SaveDataManager.GetString("Ranking" + SystemManagerSingleton.stageNo.ToString(),String.Empty);
        int[] ranks = new int[4];
        if (rankList != String.Empty)
        {
            string[] splitList = rankList.Split(new []{ ',' });

            ranks[0] = Int32.Parse(splitList[0]);
            ranks[1] = Int32.Parse(splitList[1]);
            ranks[2] = Int32.Parse(splitList[2]);

        }

        // Adding the new score as a fourth value and sorting ascending puts the new top three in
        // slots 3, 2, 1 and drops the lowest in slot 0. E.g. saved 900,500,300 and score 600 give
        // [300,500,600,900], so 600 is in slot 2 and the second-place labels animate.
        ranks[3] = SystemManagerSingleton.score;
        Array.Sort(ranks);

		// A score equal to the smallest value did not enter the top three, so nothing animates;
		// with equal values the first matching slot wins.
		if (SystemManagerSingleton.score == ranks[0])
		{

		} 
		else if (SystemManagerSingleton.score == ranks[1])
		{
			rank3.GetComponent<Animator>().Play(Animator.StringToHash("Rank"));
			rank3Text.GetComponent<Animator>().Play(Animator.StringToHash("Rank"));
		}
		else if (SystemManagerSingleton.score == ranks[2])
		{
			rank2.GetComponent<Animator>().Play(Animator.StringToHash("Rank"));
			rank2Text.GetComponent<Animator>().Play(Animator.StringToHash("Rank"));
		}
		else if (SystemManagerSingleton.score == ranks[3])
		{
			rank1.GetComponent<Animator>().Play(Animator.StringToHash("Rank"));
			rank1Text.GetComponent<Animator>().Play(Animator.StringToHash("Rank"));
		}

        score.text = SystemManagerSingleton.score.ToString();
        rank1.text = ranks[3].ToString();
        rank2.text = ranks[2].ToString();
        rank3.text = ranks[1].ToString();

        // Written back highest first under the same key and saved at once; the parse above sorts
        // anyway, so the stored order only matters for reading.
        string allRanksStr= ranks[3].ToString() + "," + ranks[2].ToString() + "," + ranks[1].ToString();


        Garvevik.SaveDataManager.SetString("Ranking" + SystemManagerSingleton.stageNo.ToString(), allRanksStr);
        Garvevik.SaveDataManager.Save();

        if (SingletonMonoBehaviour<Garvevik.SocialManager>.Instance.isLogin)
        {

            // The threshold is checked against the best stored score in slot 3, not only this
            // run's score, so an earlier high score also qualifies.
            if (ranks[3] >= 5000)
            {
                switch (SystemManagerSingleton.stageNo)
                {
                    case 0:
                        SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("騎士なんて余裕", 100);
                        break;
                    case 1:
                        SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("姉さんは口が達者",100);
                        break;
                    case 2:
                        SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("本物の狩りとはなんだったのか", 100);
                        break;
                    case 3:
                        SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("カーニバルは終わらない", 100);
                        break;
                    case 4:
                        SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("神の裁きをはねかえした", 100);
                        break;
                    case 5:
                        SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("忍者をもてあそぶ", 100);
                        break;
                    case 6:
                        SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("逃げのプロ", 100);
                        break;
                    case 7:
                        SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("逃げのレジェンド", 100);
                        break;
                    default:
                        break;
                }
            }




            // Also the best stored score rather than this run's; kept so tryAgain can report it
            // again.
            submitScore = ranks[3];
            LeaderBoardRelease(ranks[3]);
        }
    }

    /// <summary>
    /// Loads the global all-time leaderboard asynchronously; the flag is cleared first so Update
    /// does not start another load before a new report succeeds.
    /// </summary>
    void GetLeaderBoardRank(string id)
    {
        isSubmitFinished = false;
        ILeaderboard lb = Social.CreateLeaderboard();
        lb.id = id;
        lb.userScope = UserScope.Global;
        lb.timeScope = TimeScope.AllTime;
        lb.LoadScores(success => {
            if (success)
            {
                SystemManagerSingleton.debugText += "\n loadSuccess";
                SystemManagerSingleton.debugText += "\n count::" + lb.scores.Length;


                // A rank of -1 means the local user has no rank; then nothing is shown and no
                // retry starts.
                if (lb.scores.Length > 0 && lb.localUserScore.rank!=-1)
                {
                    // A lower loaded value means the report is not visible yet, so tryAgain
                    // reports again, which in turn triggers another load.
                    if (lb.localUserScore.value >= submitScore)
                    {
                        globalRank.text = lb.localUserScore.rank.ToString() + "位";
                        SystemManagerSingleton.debugText += "\n localuserscore:" + lb.localUserScore.value;
                        SystemManagerSingleton.debugText += "\n submitscore:" + submitScore;
                        globalRank.gameObject.SetActive(true);
                        globalRankText.gameObject.SetActive(true);
                    }
                    else { 
                        StartCoroutine("tryAgain");
                    }
                }
            }
            else
            {
                SystemManagerSingleton.debugText += "\n loadFailuer";

            }
        });
    }

    public void LeaderBoardRelease(int score) {
        // Stage numbers start at 0 while leaderboard keys start at 1, e.g. stage 0 uses
        // "leaderboard1".
        string id = SingletonMonoBehaviour<SystemManagerSingleton>.Instance.leaderBoardList["leaderboard" + (SystemManagerSingleton.stageNo +1)];


        Social.ReportScore(score, id, success => {
            if (success)
            {
                // On failure the flag stays false, so no rank load follows.
                isSubmitFinished = true;
            }
        });


    }

    /// <summary>
    /// Waits one second, then reports submitScore again; the value came from an int, so the cast
    /// loses nothing.
    /// </summary>
    IEnumerator tryAgain()
    {
        yield return new WaitForSeconds(1);

        LeaderBoardRelease((int)submitScore);
    }
}
