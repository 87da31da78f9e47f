/*
 * Checks the game's server traffic against an in-process GameServer on a loopback port. The server
 * is started once and shared by every test in the class, and the constructor clears its
 * maintenance message and points GAME_SERVER_URL at it before each test. One test runs the example
 * three times as a separate process through ExampleRun, with the same data folder each time. The
 * others work in-process through World, calling SlimeServerAPI or resuming loaded scenes, and wait
 * on game state with RunUntil. Tests that need a failed connection point GAME_SERVER_URL at
 * NoServer instead.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Garvevik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests : World
{
    static GameServer server;
    static string url;
    const string NoServer = "http://127.0.0.1:9/";

    public ServerTests()
    {
        if (server == null)
        {
            // Port 0 lets the OS pick a free port, which is read and released so that GameServer
            // can bind it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            server = new GameServer(port);
            server.Start();
            url = "http://127.0.0.1:" + port + "/";
        }
        server.maintenance = null;
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
    }

    /// <summary>
    /// Clearing err first makes a later RunUntil on err wait for a fresh error, not one left from
    /// before.
    /// </summary>
    static void Resume()
    {
        SystemManagerSingleton.err = null;
        Host.SendApplicationPause(false);
    }

    [Fact]
    public void AFirstStartSignsUpALaterOneChecksTheStatusAndADeletedIdIsGivenBack()
    {
        string data = ExampleRun.NewDataDir();
        string first = ExampleRun.Run(data, url, "wait 2", "show");
        string id = Regex.Match(first, "\"result_code\":\"0\",\"user_id\":\"(\\d{9})\"").Groups[1].Value;
        // The ID is shown in groups of three, so 123456789 reads "ID: 123 456 789".
        Assert.Contains("\"ID: " + id.Substring(0, 3) + " " + id.Substring(3, 3) + " " + id.Substring(6) + "\"", first);
        Assert.Contains("\"user_id\":\"" + id + "\"", File.ReadAllText(Path.Combine(data, "savedata.json")));

        string second = ExampleRun.Run(data, url, "wait 2", "activate DebugPanel", "click DEBUG_DeleteUserID");
        Assert.Contains("game/status_check", second);
        Assert.DoesNotContain("user/sign_up", second);

        string third = ExampleRun.Run(data, url, "wait 2", "show");
        int given = third.IndexOf("answer {\"result_code\":\"1\",\"user_id\":\"" + id + "\"}");
        // The sign-up answer with result_code 1 and the old id must fall between the sign_up and
        // status_check lines, and an answer with result_code 0 must follow it.
        Assert.InRange(given, third.IndexOf("user/sign_up"), third.IndexOf("game/status_check"));
        Assert.Contains("answer {\"result_code\":\"0\"}", third.Substring(given));
        Assert.Contains("\"ID: " + id.Substring(0, 3), third);
    }

    [Fact]
    public void WithNoServerTheMaintenanceScreenSaysTheConnectionFailed()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", NoServer);
        Load("Title");
        Resume();
        RunUntil(() => SystemManagerSingleton.err != null);
        // A failed connection sets url_flg and leaves the Title scene loaded.
        Assert.True(SystemManagerSingleton.err.url_flg);
        Assert.Equal("Title", Application.loadedLevelName);
        Load("Maintenance");
        Assert.Equal("通信に失敗しました。", Get<Text>("ErrorText").text);
    }

    [Fact]
    public void AMaintenanceMessageMovesToTheMaintenanceScreenAndItsEndBackToTheTitle()
    {
        Load("Title");
        server.maintenance = "ただいまメンテナンス中です。";
        Resume();
        RunUntil(() => Application.loadedLevelName == "Maintenance");
        Scenes.Run(0.1f);
        Assert.Equal("ただいまメンテナンス中です。", Get<Text>("ErrorText").text);
        Assert.Equal("9", SystemManagerSingleton.err.result_code);

        server.maintenance = null;
        SaveDataManager.DeleteUserId();
        Resume();
        RunUntil(() => Application.loadedLevelName == "Title" && !CurtainManagerSingleton.isMoving());
        Assert.Matches("^\\d{9}$", SaveDataManager.user_id);
        Resume();
        RunUntil(() => SystemManagerSingleton.isStatusChecked && SystemManagerSingleton.err == null && !CurtainManagerSingleton.isMoving());
        Scenes.Run(0.2f);
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void TheRelationCodeIsMadeFromTheUserAndTheScore()
    {
        SaveDataManager.DeleteUserId();
        SlimeServerAPI.SignUp();
        RunUntil(() => SaveDataManager.user_id != string.Empty);
        IDictionary answer = null;
        SlimeServerAPI.GetRelationCode(1234, json => answer = json);
        RunUntil(() => answer != null);
        Assert.Equal("0", answer["result_code"].ToString());
        // The relation code is user_id times 100000 plus the score, in uppercase hex. It is
        // computed in long because a nine-digit id times 100000 exceeds int. For user 1 and score
        // 1234, 101234 gives 18B72.
        Assert.Equal((long.Parse(SaveDataManager.user_id) * 100000 + 1234).ToString("X"), answer["relation_code"].ToString());
    }

    [Fact]
    public void AResumeReportsTheAchievementsAndScoresReachedSoFar()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", NoServer);
        Load("Title");
        SaveDataManager.SetInt("clearCount", 13);
        // Extra clear flags are set for indices 0 to 5 and 12 to 16 only.
        for (int i = 0; i < 48; i++) SaveDataManager.SetInt(i + "extraClearFlg", i < 6 || (i >= 12 && i < 17) ? 1 : 0);
        SaveDataManager.SetInt("gameClearCount", 5);
        SaveDataManager.SetInt("authClearCount", 2);
        SaveDataManager.SetString("Ranking7", "777,0,0");
        Social.progress.Clear();
        Resume();
        Assert.True(Social.progress.ContainsKey("CgkIvNaP074HEAIQCw"));
        Assert.True(Social.progress.ContainsKey("CgkIvNaP074HEAIQDQ"));
        Assert.False(Social.progress.ContainsKey("CgkIvNaP074HEAIQDg"));
        Assert.True(Social.progress.ContainsKey("CgkIvNaP074HEAIQHg"));
        Assert.False(Social.progress.ContainsKey("CgkIvNaP074HEAIQIA"));
        double steps = Social.progress["CgkIvNaP074HEAIQAw"];
        Assert.Equal(777, Social.scores["CgkIvNaP074HEAIQLg"]);
        // After the resume, authClearCount has been raised from 2 to gameClearCount, which is 5.
        Assert.Equal(5, SaveDataManager.GetInt("authClearCount", 0));

        SaveDataManager.SetInt("gameClearCount", 9);
        Resume();
        // Raising gameClearCount from 5 to 9 raises the recorded step progress by exactly 4, and a
        // second resume with no new clears leaves it unchanged.
        Assert.Equal(steps + 4, Social.progress["CgkIvNaP074HEAIQAw"]);
        Resume();
        Assert.Equal(steps + 4, Social.progress["CgkIvNaP074HEAIQAw"]);
        RunUntil(() => SystemManagerSingleton.err != null);
    }
}
