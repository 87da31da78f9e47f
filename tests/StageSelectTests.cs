/*
 * Drives the stage-select scene through the shared World host, checking it by clicking named
 * objects and advancing game time. Each test starts with Load, which resets the select state. It
 * then sets SystemManagerSingleton fields or save data directly, to steer which buttons unlock,
 * what the panels show and which scene a click leads to. Scenes.Run advances by seconds and
 * Scenes.Frame by one frame, so asserts placed between them catch states that last only briefly,
 * such as the touch lock or a moving curtain.
 */
using Garvevik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageSelectTests : World
{
    [Fact]
    public void StageButtonsUnlockByClearCountAndExtraFlagsAndAClickMovesThroughTheCurtain()
    {
        Load("StageSelect");
        // With clearCount 3, SelectId4 (labelled 1-4) is expected to open and SelectId5 to stay
        // locked, so the button just after the cleared count is the last one open.
        SystemManagerSingleton.clearCount = 3;
        // Clicking the first stage icon brings up its select buttons; the short run lets them
        // refresh before they are read.
        Scenes.Click("StageIcon1");
        Scenes.Run(0.1f);
        Assert.True(Get<Button>("SelectId4").interactable);
        Assert.Equal("1-4", Get<Text>("SelectId4Text").text);
        Assert.False(Get<Button>("SelectId5").interactable);
        // A locked button keeps its place but shows the lockedButton0 sprite, which is what this
        // name check relies on.
        Assert.Equal("lockedButton0", Get<Image>("SelectId5").sprite.name);
        // a locked button still takes the touch lock, so the others wait until it is released
        Scenes.Click("SelectId5");
        // One frame is enough for the lock to take hold, and 0.4 s later it has been released
        // again.
        Scenes.Frame();
        Assert.False(Get<Button>("SelectId4").interactable);
        Scenes.Run(0.4f);
        Assert.True(Get<Button>("SelectId4").interactable);
        // The clear marks follow the same count: stage 3 shows as cleared and stage 4 does not.
        Assert.True(Scenes.Find("SelectId3Clear").activeSelf);
        Assert.False(Scenes.Find("SelectId4Clear").activeSelf);
        // Endless stays closed at three clears; it opens once clearCount reaches 6 below.
        Assert.False(Get<Button>("SelectEndless").interactable);

        // In hard mode an extra-clear flag opens buttons instead: index 4 opens SelectId6,
        // labelled Ex-6, and marks stage 5 cleared, so flag i stands for stage i + 1.
        SystemManagerSingleton.hardFlg = true;
        SystemManagerSingleton.extraClearFlg[4] = true;
        Scenes.Run(0.1f);
        Assert.True(Get<Button>("SelectId6").interactable);
        Assert.Equal("Ex-6", Get<Text>("SelectId6Text").text);
        Assert.True(Scenes.Find("SelectId5Clear").activeSelf);
        // Both flags are put back because the same singleton state carries on through the rest of
        // this test.
        SystemManagerSingleton.hardFlg = false;
        SystemManagerSingleton.extraClearFlg[4] = false;

        SystemManagerSingleton.clearCount = 6;
        Scenes.Run(0.1f);
        Assert.True(Get<Button>("SelectEndless").interactable);
        // SelectId2 sets stageId to 1, one below the button number, and the curtain is already
        // moving before any time passes.
        Scenes.Click("SelectId2");
        Assert.True(CurtainManagerSingleton.isMoving());
        Assert.Equal(1, SystemManagerSingleton.stageId);
        Assert.Equal(GAMEMODE.NORMAL, SystemManagerSingleton.gameMode);
        Scenes.Run(0.2f);
        // By 0.2 s into the curtain, the select buttons no longer take clicks.
        Assert.False(Get<Button>("SelectId1").interactable);
        // About 1.4 s after the click, Stage is loaded and the curtain has stopped.
        Scenes.Run(1.2f);
        Assert.Equal("Stage", Application.loadedLevelName);
        Assert.False(CurtainManagerSingleton.isMoving());
    }

    [Fact]
    public void TheStageIconsPickTheStageAndThePanelReopensAfterAClose()
    {
        Load("StageSelect");
        // StageIcon3 sets stageNo to 2 and shows the stage2 image, so icon numbers run one ahead
        // of stageNo.
        Scenes.Click("StageIcon3");
        Scenes.Run(1.1f);
        Assert.Equal(2, SystemManagerSingleton.stageNo);
        Assert.True(Scenes.Find("Popup").activeSelf);
        Assert.Equal("stage2", Get<Image>("StageImage").sprite.name);
        Assert.Equal("ShowPopUp", Get<Animator>("SelectPanel").currentState);
        // The hard-mode switch stays hidden until DebugButton has been clicked, as below.
        Assert.False(Scenes.Find("SwitchButton").activeSelf);

        // Closing starts HidePopUp at once; the popup object is deactivated only after it has
        // played.
        Scenes.Click("ClosePanel");
        Assert.Equal("HidePopUp", Get<Animator>("SelectPanel").currentState);
        Scenes.Run(1.1f);
        Assert.False(Scenes.Find("Popup").activeSelf);
        Scenes.Click("DebugButton");
        Scenes.Click("StageIcon3");
        Assert.True(Scenes.Find("SwitchButton").activeSelf);
        // With no saved ranking for stage 2, the switch leaves hardFlg off and opens the locked
        // panel with a current score of 0.
        Scenes.Click("SwitchButton");
        Assert.False(SystemManagerSingleton.hardFlg);
        Assert.Equal("現在のスコア：0", Get<Text>("ExtraLockedText").text);
        Scenes.Click("ExtraLockedClose");

        // Rankings are saved as comma-separated scores keyed by stage number; with 5000 saved in
        // Ranking2, the switch now turns hard mode on and shows no locked panel.
        SaveDataManager.SetString("Ranking2", "5000,10,1");
        Scenes.Click("StageIcon3");
        Scenes.Click("SwitchButton");
        Assert.True(SystemManagerSingleton.hardFlg);
        Assert.False(Scenes.Find("ExtraLockedPanel").activeSelf);
        Scenes.Run(0.1f);
        // In hard mode a select button still leads to the Stage scene.
        Scenes.Click("SelectId1");
        Scenes.Run(1.2f);
        Assert.Equal("Stage", Application.loadedLevelName);
    }

    [Fact]
    public void TheRankingAndExtraLockedPanelsShowTheSavedBest()
    {
        Load("StageSelect");
        // StageIcon2 is stageNo 1, so its panel reads Ranking1, shown as Rank1 to Rank3. The 900
        // reported to the leaderboard2 entry gives a global rank of first place.
        SaveDataManager.SetString("Ranking1", "900,500,100");
        Social.ReportScore(900, SingletonMonoBehaviour<SystemManagerSingleton>.Instance.leaderBoardList["leaderboard2"], null);
        Scenes.Click("StageIcon2");
        Scenes.Click("RankingButton");
        Assert.Equal("900", Get<Text>("Rank1").text);
        Assert.Equal("100", Get<Text>("Rank3").text);
        Assert.Equal("1位", Get<Text>("GlobalRank").text);
        Assert.True(Scenes.Find("GlobalRankText").activeSelf);

        Scenes.Click("RankingClose");
        Assert.False(Scenes.Find("RankingPanel").activeSelf);
        // StageIcon4 has no saved ranking, so Rank1 reads 0 and the global rank is hidden.
        Scenes.Click("StageIcon4");
        Scenes.Click("RankingButton");
        Assert.Equal("0", Get<Text>("Rank1").text);
        Assert.False(Scenes.Find("GlobalRank").activeSelf);

        // Even at 48 clears, the switch opens the locked panel for stage 1, now showing the saved
        // 900 from Ranking1.
        SystemManagerSingleton.clearCount = 48;
        Scenes.Click("StageIcon2");
        Scenes.Click("SwitchButton");
        Assert.Equal("現在のスコア：900", Get<Text>("ExtraLockedText").text);
    }

    [Fact]
    public void TheScrollButtonsMoveTheMapWithinItsEnds()
    {
        Load("StageSelect");
        // The map starts at x = 685, the end that the left scroll stops at.
        SystemManagerSingleton.stageSelectBgPosition = new Vector3(685, 0, 0);
        // Scroll buttons are held, not clicked: StartPush begins the motion and StopPush ends it,
        // so one second between them moves the map about 400 units.
        Scenes.Click("ScrollRight", "StartPush");
        Scenes.Run(1);
        Scenes.Click("ScrollRight", "StopPush");
        float x = ((RectTransform)Scenes.Find("StageMap").transform).anchoredPosition.x;
        Assert.InRange(x, 270, 300);
        Scenes.Run(1);
        Assert.Equal(x, ((RectTransform)Scenes.Find("StageMap").transform).anchoredPosition.x);

        Scenes.Click("ScrollLeft", "StartPush");
        // Two seconds of left scroll would carry it past 685, so landing exactly there shows the
        // map is clamped at that end.
        Scenes.Run(2);
        Assert.Equal(685, ((RectTransform)Scenes.Find("StageMap").transform).anchoredPosition.x);
    }

    [Fact]
    public void TheConfigPanelOpensItsTabsAndSavesTheSwipeSetting()
    {
        Load("StageSelect");
        // The setting starts off, so one FlickButton click turns it on and saves true.
        SystemManagerSingleton.isSwipeReverse = false;
        Scenes.Click("ConfigButton");
        Scenes.Run(1.1f);
        Assert.True(Scenes.Find("Cover").activeSelf);
        Scenes.Click("FlickButton");
        Scenes.Run(0.1f);
        Assert.True(SaveDataManager.GetBool("isSwipeReverse", false));
        Assert.Equal("flickReverse", Get<Image>("FlickButton").sprite.name);

        // Each tab shows its own panel and hides the others.
        Scenes.Click("TabButton2");
        Assert.True(Scenes.Find("MovieTab").activeSelf);
        Assert.False(Scenes.Find("SoundTab").activeSelf);
        Scenes.Click("ConfigClose");
        Scenes.Run(0.1f);
        // Closing puts the sound tab back and hides the cover.
        Assert.True(Scenes.Find("SoundTab").activeSelf);
        Assert.False(Scenes.Find("Cover").activeSelf);
        Assert.Equal("HidePopUp", Get<Animator>("ConfigPanel").currentState);
        // The second click flips the saved setting back off, leaving the shared save data as the
        // test found it.
        Scenes.Click("FlickButton");
    }

    [Fact]
    public void TheSwipeSettingIsReadBackAtTheNextStart()
    {
        // Two separate runs of the example program share one fresh data folder. The second run
        // only loads and shows, so flickReverse there can come only from the setting saved by the
        // first.
        string data = ExampleRun.NewDataDir();
        ExampleRun.Run(data, "http://127.0.0.1:9/", "load StageSelect", "wait 0.1", "click ConfigButton", "click FlickButton");
        string output = ExampleRun.Run(data, "http://127.0.0.1:9/", "load StageSelect", "wait 0.1", "show");
        Assert.Contains("FlickButton [flickReverse", output);
    }

    [Fact]
    public void TheMovieSettingsToggleRecordingAndTheMic()
    {
        Load("StageSelect");
        Scenes.Click("ConfigButton");
        Scenes.Click("TabButton2");
        Scenes.Click("MovieButton");
        // Turning recording on also records progress under an achievement id in Social.progress.
        Scenes.Click("MovieOnOffButton");
        Scenes.Run(0.1f);
        Assert.True(LobiManager.isRec);
        Assert.Equal("recOn", Get<Image>("MovieOnOffButton").sprite.name);
        Assert.True(Social.progress.ContainsKey("CgkIvNaP074HEAIQHQ"));
        Scenes.Click("MovieOnOffButton");
        Scenes.Run(0.1f);
        Assert.False(LobiManager.isRec);
        Assert.Equal("recOff", Get<Image>("MovieOnOffButton").sprite.name);

        // The expected mic message depends on the starting state: if the mic was enabled, one
        // click reports it OFF, otherwise ON.
        bool mic = LobiManager.MicEnable;
        Scenes.Click("MicButton");
        Scenes.Run(0.1f);
        Assert.Equal(mic ? "現在、マイクはOFFになっています。" : "現在、マイクはONになっています。", Get<Text>("MicStatus").text);
    }
}
