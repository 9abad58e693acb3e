/*
 * Runs the ad SDK against an HTTP server in this process on a loopback port. Each test gets a
 * fresh sandbox with three ad files served from a per-game folder. It boots the game so the SDK
 * runs its speed test and picks a mode, then checks the mode, the cached ads, the hoarding
 * textures and the session uploads the server writes to its sessions file. Private SDK state is
 * read by reflection, and the waits poll Printed for SDK log lines. Frames are paced with short
 * sleeps so network answers can arrive, and Dispose stops the server after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using WelroRo;
using WelroRo.Display;
using WelroRo.Local;
using WelroRo.NetSpeedTestTools;
using WelroRo.Remote;
using WelroRo.Remote.Internal;
using Xunit;
using static Sandbox;

/// <summary>The ad SDK's jobs against the stand-in ad server, run in-process on a loopback port.</summary>
public class SdkOnlineTests : IDisposable
{
    /// <summary>
    /// Started in the constructor and stopped in Dispose; tests change its fields to slow it down,
    /// limit it or stop it.
    /// </summary>
    readonly AdServer server;
    readonly string address;
    /// <summary>
    /// The folder from which the server serves this game's ads.
    /// </summary>
    readonly string adsFolder;

    public SdkOnlineTests()
    {
        // Reset gives a fresh data folder, and the server's files live under it, so each test
        // starts with no ads, sessions or cache from another test.
        string folder = Path.Combine(Reset(), "server");
        adsFolder = Path.Combine(folder, "ads", Scenes.GameID);
        Directory.CreateDirectory(adsFolder);
        // The files are written out of id order, yet the cache test expects loads in order 1, 2,
        // 3, so that order does not come from writing.
        foreach (string name in new[] { "2_1577836800000_4102444800000_5_summer.png", "1_1577836800000_4102444800000_5_spring.png", "3_1577836800000_4102444800000_5_autumn.png" })
            File.WriteAllText(Path.Combine(adsFolder, name), "blank");
        // Binding port 0 lets the system pick a free port. The listener is then stopped so the
        // server can bind to that number.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new AdServer(folder, port);
        server.Start();
        address = "http://127.0.0.1:" + port;
        Program.PointSdkAt(address);
        // Turned on before any boot, because the waits below match SDK log lines in Printed.
        TorlaraConsole.Enable();
        Scenes.Register();
    }

    public void Dispose()
    {
        server.Stop();
    }

    /// <summary>
    /// Reads a private instance field of the SDK singleton by name; a wrong name throws, because
    /// the field lookup returns null.
    /// </summary>
    static T Field<T>(string name)
    {
        return (T)typeof(Torlara).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Torlara.Instance);
    }

    /// <summary>
    /// Stays empty until the server has written a session, so the polls can test its length.
    /// </summary>
    string Sessions { get { return File.Exists(server.SessionsFile) ? File.ReadAllText(server.SessionsFile) : ""; } }

    /// <summary>Starts the game, whose first scene starts the SDK, and runs until the speed test concludes.</summary>
    static TorlaraMode Boot(float frame = 0.1f, int sleepMs = 10)
    {
        // Returns once either the averaged metrics or the give-up line has been printed. The frame
        // length and sleep set how fast game time runs against real network time.
        Engine.LoadScene("LoadScene");
        RunUntil(() => Printed.Contains("Average test metrics") || Printed.Contains("Failed after"), frame, sleepMs);
        return Field<TorlaraMode>("torlaraMode");
    }

    static void BootWithCachedCampaign()
    {
        // Waits until the third ad is reported cached.
        Assert.Equal(TorlaraMode.HighBandwidth, Boot());
        RunUntil(() => Printed.Contains("Cached ad ID : 3"));
    }

    [Fact]
    public void HighBandwidthDownloadsAndCachesTheCampaignOneAdPerTick()
    {
        // The handler is added before boot so it sees every load. Ids arrive as 1, 2, 3 and each
        // ad's file lands in the cache folder. Index 1 is the id-2 ad, so indexes count from 0 in
        // that order.
        List<int> loaded = new List<int>();
        WelroRo.Ads.TorlaraCache.OnTorlaraAdLoad += id => loaded.Add(id);
        BootWithCachedCampaign();

        Assert.True(Torlara.Instance.HasCampaign);
        Assert.Equal(new[] { 1, 2, 3 }, loaded);
        Assert.Equal(3, Directory.GetFiles(TorlaraLocalPaths.hermesDirectory).Length);
        Assert.All(Torlara.Instance.Campaign.TorlaraAds, ad => Assert.True(ad.IsLoaded));
        Assert.Equal("2_1577836800000_4102444800000_5_summer.png", Torlara.Instance.GetTorlaraAdByIndex(1)._Texture.name);
    }

    [Fact]
    public void ASlowAnswerMeansLowBandwidthAndNoAnswerMeansOffline()
    {
        // A 4 KB answer delayed 300 ms reads as low bandwidth, and the 0.05 s frames with 50 ms
        // sleeps let the delay pass in real time. In low bandwidth the SDK skips the ad list and
        // looks for stored campaigns. Port 1 refuses every connection, so three failed attempts
        // give Offline.
        server.speedTestBytes = 4 * 1024;
        server.speedTestDelayMs = 300;
        Assert.Equal(TorlaraMode.LowBandwidth, Boot(0.05f, 50));
        Assert.DoesNotContain("Requesting ad list", Printed);
        Assert.Contains("Checking for offline stored campaigns", Printed);

        Reset();
        Program.PointSdkAt("http://127.0.0.1:1");
        Assert.Equal(TorlaraMode.Offline, Boot());
        Assert.Contains("Failed after 3 attemps", Printed);
    }

    [Fact]
    public void StoredSessionsAreUploadedOneByOneBarTheLastLineAndThenDeleted()
    {
        // Of three stored lines, the first two are posted in order and the last, with no newline
        // after it, is not. The file is deleted once the upload attempt ends.
        TorlaraLocalPaths.EnsureLocalStructure(Scenes.GameID);
        File.WriteAllText(TorlaraLocalPaths.dataPath, "{\"n\":1}\n{\"n\":2}\n{\"n\":3}");
        Boot();
        RunUntil(() => Printed.Contains("Offline session info upload attempt completed."));

        Assert.Equal("{\"n\":1}\n{\"n\":2}\n", Sessions);
        Assert.False(File.Exists(TorlaraLocalPaths.dataPath));
    }

    [Fact]
    public void AnArrayUploadStopsAtTheFirstRefusedSession()
    {
        // The server accepts one session, so the array post stops after a: the answer is Fail and
        // the item at index 1 is logged. The extra half second shows that no later item arrives.
        server.sessionLimit = 1;
        OracleResponseValues answer = null;
        new OracleResource().PostSessionStatsAsJSONArray(new[] { "a", "b", "c" }, new OracleResponse { responseValues = v => answer = v });
        RunUntil(() => answer != null);
        Run(0.5f);

        Assert.Equal(OracleResponseCase.Fail, answer.ResponseCase);
        Assert.Equal("a\n", Sessions);
        Assert.Contains("Failed to get upload response index : 1", Printed);
    }

    [Fact]
    public void AHoardingTakesItsAdsTextureAndCountsTheSecondsSeen()
    {
        BootWithCachedCampaign();
        // After about a second of play, hoarding3 shows the id-3 ad's texture in campaign mode and
        // has counted the time it was seen.
        Engine.LoadScene("Football_Match");
        Run(1.05f);

        GameObject hoarding = GameObject.Find("hoarding3");
        Assert.Equal("3_1577836800000_4102444800000_5_autumn.png", hoarding.GetComponent<Renderer>().material.mainTexture.name);
        Assert.Equal(TorlaraAdDisplayMode.TorlaraCampaign, hoarding.GetComponent<TorlaraAdDisplay>().DisplayMode);
        Assert.InRange(hoarding.GetComponent<TorlaraAdDisplay>().DisplayDuration, 0.9f, 1.2f);
    }

    [Fact]
    public void LeavingAMatchRecordsLevelStatsAndAPauseUploadsTheSession()
    {
        BootWithCachedCampaign();
        Engine.LoadScene("Football_Match");
        // Leaving the match logs the scene change and stores one level stat, and a pause then
        // uploads the session. Its sessions list holds JSON strings that are each decoded again:
        // t_PO_1 carries the spring ad and t_PO_4 the dev texture with 0.
        Run(2.05f);
        Engine.LoadScene("Main_Menu");
        Assert.Contains("Scene change/close", Printed);
        Assert.Single(Field<SessionInfo>("sessionInfo").levelStats);

        Engine.Broadcast("OnApplicationPause", true);
        RunUntil(() => Sessions.Length > 0);
        var session = (Dictionary<string, object>)WelroRo.MiniJSON.Json.Deserialize(Sessions);
        Assert.Equal(Scenes.GameID, session["Game_ID"]);
        var level = (Dictionary<string, object>)WelroRo.MiniJSON.Json.Deserialize((string)((List<object>)session["sessions"])[0]);
        Assert.Equal("2", level["LevelNumber"]);
        Assert.StartsWith("spring.png>", (string)level["t_PO_1"]);
        Assert.Equal("devAssignedTexture>0", level["t_PO_4"]);
    }

    [Fact]
    public void AnUnreachableServerAnswersFailAndTheSessionIsSavedForTheNext()
    {
        BootWithCachedCampaign();
        Engine.LoadScene("Football_Match");
        Run(1.05f);
        Engine.LoadScene("Main_Menu");
        // The server is stopped after the match, so the pause upload fails and the session is
        // written to the local data file instead. A direct ad request to the stopped server also
        // answers Fail.
        server.Stop();

        Engine.Broadcast("OnApplicationPause", true);
        RunUntil(() => File.Exists(TorlaraLocalPaths.dataPath));
        Assert.Contains("\"Game_ID\":\"football-league\"", File.ReadAllText(TorlaraLocalPaths.dataPath));

        HermesResponseValues answer = null;
        new HermesResource().GetAdResponseAsJSON(Scenes.GameID, "device", "apps", new HermesResponse { responseValues = v => answer = v });
        RunUntil(() => answer != null);
        Assert.Equal(HermesResponseCase.Fail, answer.ResponseCase);
    }

    [Fact]
    public void QuitBroadcastsWithACampaignAndQuitsAtOnceWhenDone()
    {
        BootWithCachedCampaign();
        Engine.LoadScene("Football_Match");
        Run(1.05f);
        // With a campaign, quitting broadcasts to the level monitors and waits for the session
        // upload, which names the autumn ad, before it quits. A second quit after that ends the
        // game at once and logs Quit_Repeated.
        Torlara.QuitGame();
        Assert.Contains("Boardcasting quit", Printed);
        Assert.Contains("Level monitor quits", Printed);
        RunUntil(() => Engine.quitRequested);
        Assert.Contains("autumn.png>", Sessions);

        Engine.quitRequested = false;
        Torlara.QuitGame();
        Assert.True(Engine.quitRequested);
        Assert.Contains("Quit_Repeated", Printed);
    }

    [Fact]
    public void OfflineQuitWithNoLevelPlayedIsForcedAfterThreeSeconds()
    {
        // Offline, the boot still finds the stored spring ad, which lies next to a .tmp file. With
        // no level played, quitting is not done at 2.5 s but is forced by 3.5 s, and the session
        // is saved locally.
        Program.PointSdkAt("http://127.0.0.1:1");
        TorlaraLocalPaths.EnsureLocalStructure(Scenes.GameID);
        File.WriteAllText(TorlaraLocalPaths.hermesDirectory + "1_1577836800000_4102444800000_5_spring.png", "blank");
        File.WriteAllText(TorlaraLocalPaths.hermesDirectory + "download.png.tmp", "blank");
        Assert.Equal(TorlaraMode.Offline, Boot());
        Assert.True(Torlara.Instance.HasCampaign);
        Run(0.5f);

        Torlara.QuitGame();
        Run(2.5f);
        Assert.False(Engine.quitRequested);
        Run(1);
        Assert.True(Engine.quitRequested);
        Assert.Contains("Force quitting", Printed);
        Assert.Contains("\"Game_ID\":\"football-league\"", File.ReadAllText(TorlaraLocalPaths.dataPath));
    }

    [Fact]
    public void TheSpeedTestAveragesItsResultsAndGivesUpAfterItsAttempts()
    {
        NetSpeedTestResultValues average = null;
        // This run asks for two results and gets both, averaging 2 MB downloaded.
        NetSpeedTest.Instance.StartTest(new NetSpeedTestOptions(address + "/speedtest", 3, 2, 5), new SpeedTestResult { resultValues = v => average = v });
        RunUntil(() => average != null);
        Assert.True(average.success);
        Assert.Equal(2f, average.dataDownloadedInMB);
        Assert.Equal(2, Count("Results received"));

        // The third value is the speed, and dividing a sum averages it: (10 + 20) / 2 = 15. Adding
        // failure values to a sum makes success false.
        NetSpeedTestResultValues sum = new NetSpeedTestResultValues(1, 2, 10) + new NetSpeedTestResultValues(3, 2, 20);
        Assert.Equal(15f, (sum / 2).speedInMbps);
        Assert.False((sum + NetSpeedTestResultValues.FailureValues()).success);

        NetSpeedTest.Reset();
        // The first run made 2 GETs, so the limit is 4. The second run gets two more answers, 4
        // results in all, then three refused tries, for 7 GETs.
        server.speedTestLimit = Count("GET /speedtest") + 2;
        NetSpeedTestResultValues failed = null;
        NetSpeedTest.Instance.StartTest(new NetSpeedTestOptions(address + "/speedtest", 3, 5, 5), new SpeedTestResult { resultValues = v => failed = v });
        RunUntil(() => failed != null);
        Assert.False(failed.success);
        Assert.Equal(4, Count("Results received"));
        Assert.Equal(7, Count("GET /speedtest"));

        NetSpeedTest.Reset();
        failed = null;
        // Port 1 refuses every try, so the test gives up after its three attempts.
        NetSpeedTest.Instance.StartTest(new NetSpeedTestOptions("http://127.0.0.1:1/", 3, 5, 5), new SpeedTestResult { resultValues = v => failed = v });
        RunUntil(() => failed != null);
        Assert.False(failed.success);
        Assert.Contains("Failed after 3 attemps", Printed);
    }
}
