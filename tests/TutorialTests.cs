/*
 * Plays the tutorial scenes through the World host and checks grid state after timed runs and
 * taps. Cell turns an AttackPanel's anchored position into a grid cell, and Panels gathers every
 * spawned panel with its colour. Slime and Enemy fetch the actors, whose GetNowUvPos gives cells.
 * Load's second argument picks the TutorialA variant, and each test runs for set seconds, so the
 * expected cells follow the actors' move timing.
 */
using System.Collections.Generic;
using System.Linq;
using Garvevik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : World
{
    static Vector2 Cell(GameObject go)
    {
        // Scaled by 0.01, shifted by 3.5 and floored: a panel at (200, -50) gives (2, -0.5), then
        // (5.5, 3.0), then cell (5, 3).
        Vector2 at = ((RectTransform)go.transform).anchoredPosition * 0.01f;
        return new Vector2(Mathf.Floor(at.x + 3.5f), Mathf.Floor(at.y + 3.5f));
    }

    /// <summary>The attack panels on the stage, with their colours.</summary>
    static List<(Vector2 cell, Color color)> Panels()
    {
        return Host.SceneObjects().Where(go => go.name == "AttackPanel(Clone)").Select(go => (Cell(go), go.GetComponent<Image>().color)).ToList();
    }

    static A_Player Slime() { return Get<A_Player>("Slime"); }

    static void Tap()
    {
        Scenes.Touch(new Vector3(0, 0, 0));
        // Half a second after the tap gives the lesson time to move to its next message.
        Scenes.Run(0.5f);
    }

    [Fact]
    public void TheKnightLessonRunsToTheClear()
    {
        Load("TutorialC");
        // The save starts at zero clears so the finish can be seen raising it to 1.
        SaveDataManager.SetInt("clearCount", 0);
        Assert.Equal("2体", Get<Text>("EnemyCount").text);
        for (int i = 0; i < 4; i++) Tap();
        Scenes.Run(1);
        Assert.Equal("騎士は現在青く光っている範囲を\nズバッと斬撃攻撃します。\n", Get<Text>("Message").text);
        // The first strike marks column 5, rows 1 to 6, in the wait colour; they turn to the flash
        // colour when it lands and stay after it.
        Assert.Equal(Enumerable.Range(1, 6).Select(y => new Vector2(5, y)), Panels().Select(p => p.cell).OrderBy(c => c.y));
        Assert.All(Panels(), p => Assert.Equal(AttackManager.WAIT_COLOR, p.color));
        Scenes.Run(2);
        Assert.Equal(ATTACKSTATUS.CHARGE, Get<Actor>("Knight(Clone)").GetAttackStatus());

        Tap();
        Scenes.Run(1.3f);
        Assert.All(Panels(), p => Assert.Equal(AttackManager.FLASH_COLOR, p.color));
        Scenes.Run(0.6f);
        Assert.Equal("赤く光っている範囲が攻撃されました。\n", Get<Text>("Message").text);
        Assert.Equal(6, Panels().Count);
        Assert.All(Panels(), p => Assert.Equal(AttackManager.FLASH_COLOR, p.color));
        Assert.Equal("1体", Get<Text>("EnemyCount").text);
        // After its strike the first knight leaves and the count drops to one.
        Assert.Equal(MOVESTATUS.EXITWORK, Get<Actor>("Knight(Clone)").GetMoveStatus());
        for (int i = 0; i < 3; i++) Tap();
        Scenes.Run(1);
        Assert.Equal("このままだと\n騎士の攻撃に当たってしまいます。", Get<Text>("Message").text);
        // The second knight's strike covers six cells of row 4, the slime's row.
        Assert.Equal(6, Panels().Count(p => p.cell.y == 4));

        Tap();
        Tap();
        Assert.True(Scenes.Find("Finger").activeSelf);
        Assert.Equal("swipeRight", Get<Animator>("Finger").currentState);
        // A touch at (100, 0) answers the swipeRight hint and moves the slime one cell to (6, 4),
        // clear of the strike.
        Scenes.Touch(new Vector3(100, 0, 0));
        Scenes.Run(1);
        Assert.Equal(new Vector2(6, 4), Slime().GetNowUvPos());
        Scenes.Run(2);
        Assert.Equal("無事避けることが出来ました。", Get<Text>("Message").text);
        Assert.Equal("0体", Get<Text>("EnemyCount").text);

        for (int i = 0; i < 3; i++) Tap();
        // Finishing raises clearCount to 1 in both the singleton and the save, and leaves the game
        // unpaused.
        Assert.True(Scenes.Find("Finished").activeSelf);
        Assert.Equal(1, SystemManagerSingleton.clearCount);
        Assert.Equal(1, SaveDataManager.GetInt("clearCount", 0));
        Assert.False(SystemManagerSingleton.playerPauseFlag);
    }

    [Fact]
    public void ANewSaveGoesThroughStoryZeroAndBothLessonsToStageOneTwo()
    {
        // A save with no clears makes SelectId1 lead into the opening story and then the lessons.
        SaveDataManager.SetInt("clearCount", 0);
        // the tracks that earlier tests' scene jumps left playing
        SingletonMonoBehaviour<SoundPlayer>.Instance.StopBGM();
        Load("StageSelect");
        Scenes.Click("StageIcon1");
        Scenes.Run(0.1f);
        Scenes.Click("SelectId1");
        RunUntil(() => Application.loadedLevelName == "Story");
        // the music player drops a track started within 10 ms of the last
        for (int i = 0; i < 20 && Application.loadedLevelName == "Story"; i++)
        {
            Tap();
            System.Threading.Thread.Sleep(20);
        }
        RunUntil(() => Application.loadedLevelName == "TutorialA" && !CurtainManagerSingleton.isMoving());

        Scenes.Click("NextButton");
        RunUntil(() => Application.loadedLevelName == "TutorialC" && !CurtainManagerSingleton.isMoving());
        // Taps and right swipes alternate, at most 60 times, until the finished panel shows.
        for (int i = 0; i < 60 && !Scenes.Find("Finished").activeSelf; i++)
        {
            Tap();
            Scenes.Touch(new Vector3(100, 0, 0));
        }
        Scenes.Click("StageSelectButton");
        RunUntil(() => Application.loadedLevelName == "StageSelect" && !CurtainManagerSingleton.isMoving());
        // Back at the select screen, only the menu track bgm_2 is playing.
        Assert.Equal(new[] { "bgm_2" }, SingletonMonoBehaviour<SoundPlayer>.Instance.gameObject.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
        Scenes.Click("StageIcon1");
        Scenes.Run(0.1f);
        // One clear opens stage 2 but not stage 3.
        Assert.True(Get<Button>("SelectId2").interactable);
        Assert.False(Get<Button>("SelectId3").interactable);
    }

    static Actor Enemy(string name) { return Get<Actor>(name + "(Clone)"); }

    [Fact]
    public void TheForestAndDesertSlimesMoveAsTheirStagesSay()
    {
        Load("TutorialA", 0);
        // In variant 0 the slime goes from (3, 5) to (1, 5) by 1.2 s and back 1.05 s later; the
        // knight faces left at (7, 2).
        Assert.Equal(new Vector2(3, 5), Slime().GetNowUvPos());
        Scenes.Run(1.2f);
        Assert.Equal(new Vector2(1, 5), Slime().GetNowUvPos());
        Scenes.Run(1.05f);
        Assert.Equal(new Vector2(3, 5), Slime().GetNowUvPos());
        Assert.Equal(DIR.LEFT, Enemy("Knight").GetDir());
        Assert.Equal(new Vector2(7, 2), Enemy("Knight").GetNowUvPos());

        Load("TutorialA", 1);
        // Variant 1 has nine quicksand tiles, and the slime moves one cell about every 2.7 s: (2,
        // 5), (1, 5), (2, 5).
        Assert.Equal(9, Host.SceneObjects().Count(go => go.name == "QuickSand(Clone)"));
        Scenes.Run(2.8f);
        Assert.Equal(new Vector2(2, 5), Slime().GetNowUvPos());
        Scenes.Run(2.7f);
        Assert.Equal(new Vector2(1, 5), Slime().GetNowUvPos());
        Scenes.Run(2.7f);
        Assert.Equal(new Vector2(2, 5), Slime().GetNowUvPos());
    }

    [Fact]
    public void ThreeTapsFreeTheSlimeFromTheIvyAndItIsPulledBack()
    {
        // In variant 2 ivy holds the slime at (2, 5), and an upward touch does not move it.
        Load("TutorialA", 2);
        Scenes.Run(1.2f);
        Assert.Equal(new Vector2(2, 5), Slime().GetNowUvPos());
        Assert.True(Slime().ivyFlg);
        Scenes.Touch(new Vector3(0, 100, 0));
        Scenes.Run(0.3f);
        Assert.Equal(new Vector2(2, 5), Slime().GetNowUvPos());

        Tap();
        Tap();
        Assert.True(Slime().ivyFlg);
        Tap();
        // The third tap frees it. The next upward touch reaches (2, 6), where ivy catches it again
        // and pulls it back to (2, 5) within a second.
        Assert.False(Slime().ivyFlg);
        Scenes.Touch(new Vector3(0, 100, 0));
        Scenes.Run(0.3f);
        Assert.Equal(new Vector2(2, 6), Slime().GetNowUvPos());
        Assert.True(Slime().ivyFlg);
        Scenes.Run(1);
        Assert.Equal(new Vector2(2, 5), Slime().GetNowUvPos());
    }

    [Fact]
    public void TheMovePanelTurnsTheClown()
    {
        Load("TutorialA", 3);
        Scenes.Run(1.8f);
        Actor clown = Enemy("Clown");
        // The clown heads down to (5, 3); a second later it faces left at (3, 2), marks no panels,
        // and is gone two seconds after.
        Assert.Equal(new Vector2(5, 3), clown.GetNowUvPos());
        Assert.Equal(DIR.DOWN, clown.GetDir());
        Scenes.Run(1);
        Assert.Equal(DIR.LEFT, clown.GetDir());
        Assert.Equal(new Vector2(3, 2), clown.GetNowUvPos());
        Assert.Empty(Panels());
        Scenes.Run(2);
        Assert.True(clown == null);
    }

    [Fact]
    public void APoleStopsThePaladinsStrike()
    {
        Load("TutorialA", 4);
        Scenes.Run(0.6f);
        // The paladin first marks 14 cells, all in rows 4 and 6. At 3.6 s, (0, 1) is marked and
        // row 3 holds only the panel at (6, 3).
        Assert.Equal(14, Panels().Count);
        Assert.All(Panels(), p => Assert.Contains(p.cell.y, new[] { 4f, 6f }));
        Scenes.Run(3);
        List<Vector2> cells = Panels().Select(p => p.cell).ToList();
        Assert.Contains(new Vector2(0, 1), cells);
        Assert.Equal(new[] { new Vector2(6, 3) }, cells.Where(c => c.y == 3));
    }

    [Fact]
    public void TheNinjaStrikesTheFourCellsAroundItOnTheGrid()
    {
        Load("TutorialA", 5);
        Assert.Equal(new Vector2(5, 2), Slime().GetNowUvPos());
        Scenes.Run(0.6f);
        Assert.Equal(new Vector2(3, 3), Enemy("Ninja").GetNowUvPos());
        // The ninja at (3, 3) marks its four neighbours, sorted by x then y to match; the slime
        // steps from (5, 2) to (4, 2) by 3.4 s.
        Assert.Equal(new[] { new Vector2(2, 3), new Vector2(3, 2), new Vector2(3, 4), new Vector2(4, 3) },
            Panels().Select(p => p.cell).OrderBy(c => c.x).ThenBy(c => c.y));
        Scenes.Run(2.8f);
        Assert.Equal(new Vector2(4, 2), Slime().GetNowUvPos());
    }

    [Fact]
    public void ThePushedBombFallsIntoTheLavaAndTheBombersBombStopsInTheSlimesColumn()
    {
        Load("TutorialA", 6);
        Assert.Equal(new Vector2(1, 5), Slime().GetNowUvPos());
        Assert.Equal(new Vector2(2, 5), Enemy("Bomb").GetNowUvPos());
        Assert.Equal("【溶岩】\n爆弾を押して落とそう！", Get<Text>("CaptionText2").text);
        Scenes.Run(2.85f);
        Assert.Equal(new Vector2(2, 5), Slime().GetNowUvPos());
        // Bomb is fetched again at 2.85 s, when the slime has taken (2, 5) and the one found sits
        // at (2, 2), in the slime's column.
        Actor thrown = Enemy("Bomb");
        Assert.Equal(new Vector2(2, 2), thrown.GetNowUvPos());
        Scenes.Run(1);
        Assert.Equal(new Vector2(2, 2), thrown.GetNowUvPos());
        Scenes.Run(2.5f);
        Assert.True(thrown == null);
        // Once that bomb is gone, nine blast panels remain; the slime then reaches (3, 5) and
        // plays the fire death loop.
        Assert.Equal(9, Panels().Count);
        Scenes.Run(1.8f);
        Assert.Equal(new Vector2(3, 5), Slime().GetNowUvPos());
        Assert.Equal("FireDeathLoop", Get<Animator>("Slime").currentState);
    }

    [Fact]
    public void TheSlimeGoesRoundTheLoopAndTheSageAimsAtIt()
    {
        Load("TutorialA", 7);
        Scenes.Run(0.6f);
        Assert.Equal(new Vector2(3, 7), Enemy("Sage").GetNowUvPos());
        List<Vector2> cells = Panels().Select(p => p.cell).ToList();
        // The sage at (3, 7) marks 18 cells in columns 2 to 4 off row 3, and none from column 5 on
        // off that row.
        Assert.Equal(18, cells.Count(c => c.x >= 2 && c.x <= 4 && c.y != 3));
        Assert.DoesNotContain(cells, c => c.x >= 5 && c.y != 3);
        // The slime moves one cell round the loop every 2.7 s.
        foreach (Vector2 cell in new[] { new Vector2(2, 5), new Vector2(2, 4), new Vector2(3, 4), new Vector2(3, 5) })
        {
            Scenes.Run(2.7f);
            Assert.Equal(cell, Slime().GetNowUvPos());
        }
    }
}
