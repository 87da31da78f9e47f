using Garvevik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests : World
{
    [Fact]
    public void TheEndlessResultKeepsTheBestThreeAndReportsTheBest()
    {
        Load("Stage");
        SystemManagerSingleton.gameMode = GAMEMODE.ENDLESS;
        SaveDataManager.SetString("Ranking0", "300,200,100");
        Scenes.Find("Result").SetActive(true);
        SystemManagerSingleton.score = 250;
        Get<ResultPanel>("EndlessPanel").ResultUpdate();
        // 250 falls between 300 and 200, so 100 drops out, and the second slot shows 250 and plays
        // the Rank state.
        Assert.Equal("300,250,200", SaveDataManager.GetString("Ranking0", ""));
        Assert.Equal("250", Get<Text>("Rank2").text);
        Assert.Equal("Rank", Get<Animator>("Rank2").currentState);
        Assert.Equal("", Get<Animator>("Rank1").currentState);
        // The leaderboard holds 300, the top of the ranking, not the 250 just scored.
        Assert.Equal(300, Social.scores["CgkIvNaP074HEAIQAg"]);
        Scenes.Run(0.1f);
        Assert.Equal("1位", Get<Text>("GlobalRank").text);
        Assert.True(Scenes.Find("GlobalRankText").activeSelf);

        SystemManagerSingleton.score = 120000;
        Get<ResultPanel>("EndlessPanel").ResultUpdate();
        // A score of 120000 is saved as 99999.
        Assert.Equal("99999,300,250", SaveDataManager.GetString("Ranking0", ""));
        Assert.True(Social.progress.ContainsKey("CgkIvNaP074HEAIQFA"));

        SystemManagerSingleton.gameMode = GAMEMODE.NORMAL;
        Scenes.Run(0.1f);
        Assert.False(Scenes.Find("EndlessPanel").activeSelf);
    }

    [Fact]
    public void TheScoreShowsWithTheBestThreeOfTheStageAndMode()
    {
        Load("Stage");
        SystemManagerSingleton.stageNo = 4;
        SystemManagerSingleton.gameMode = GAMEMODE.NORMAL;
        // The key is Ranking, then the stage number, then the mode name; 45 falls between 50 and
        // 40.
        SaveDataManager.SetString("Ranking4NORMAL", "50,40,30");
        SystemManagerSingleton.score = 45;
        Scenes.Find("Result").SetActive(true);
        Assert.Equal("45", Get<Text>("Score").text);
        Assert.Equal("50", Get<Text>("Best1").text);
        Assert.Equal("45", Get<Text>("Best2").text);
        Assert.Equal("40", Get<Text>("Best3").text);
        Assert.Equal("50,45,40", SaveDataManager.GetString("Ranking4NORMAL", ""));
    }
}
