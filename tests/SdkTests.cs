/*
 * Unit tests that pin down the SDK's observable behaviour through its public entry points. Ads are
 * built from image names of the form id_startMs_endMs_n_campaign, and campaigns are built from a
 * JSON document listing those images. Stored sessions are written to TorlaraLocalPaths.dataPath
 * and read back through a callback. The level-stats and console tests call Sandbox.Reset first,
 * because they rely on static paths and console state that are shared across tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelroRo;
using WelroRo.Ads;
using WelroRo.Display;
using WelroRo.Local;
using WelroRo.MiniJSON;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// Milliseconds since the Unix epoch. The cast truncates fractions, so 1970-01-01 00:00:12 UTC
    /// gives 12000.
    /// </summary>
    static long Ms(DateTime t)
    {
        return (long)(t - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    }

    /// <summary>
    /// The start is always one day ago, so the ad has already begun and only the given end decides
    /// whether it has expired.
    /// </summary>
    static string AdName(int id, DateTime end)
    {
        return id + "_" + Ms(DateTime.UtcNow.AddDays(-1)) + "_" + Ms(end) + "_4_spring.png";
    }

    [Fact]
    public void AnAdIsReadFromItsImageName()
    {
        // In 3_1000_2000_5_summer.png, 1000 and 2000 are epoch milliseconds, giving a start of 1 s
        // and an end of 2 s. Everything after the fourth underscore, summer.png, becomes the
        // campaign name.
        TorlaraAd ad = TorlaraAd.FromImageFilePath("http://127.0.0.1/ads/3_1000_2000_5_summer.png");

        Assert.Equal(3, ad.ID);
        Assert.Equal(2, ad.Index);
        Assert.Equal("3_1000_2000_5_summer.png", ad.FileName);
        Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc), ad.StartDate);
        Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 2, DateTimeKind.Utc), ad.EndDate);
        Assert.Equal("summer.png", ad.CampaignName);
    }

    static string CampaignJson(params string[] names)
    {
        // total_images is written as a quoted string, not a number. Each name is joined to a local
        // image URL so that only its file name matters.
        return "{\"success\":true,\"message\":\"3 ads\",\"total_images\":\"" + names.Length + "\",\"images\":["
            + string.Join(",", names.Select(n => "{\"image\":\"http://127.0.0.1:1/img/" + n + "\"}")) + "]}";
    }

    [Fact]
    public void ACampaignIsOrderedByIdAndAnExpiredAdStopsIt()
    {
        DateTime ahead = DateTime.UtcNow.AddYears(5);
        TorlaraCampaign campaign = TorlaraCampaign.FromJSON(CampaignJson(AdName(2, ahead), AdName(3, ahead), AdName(1, ahead)));

        // The message keeps its JSON quotes: the raw text "3 ads" comes back as "\"3 ads\"".
        Assert.Equal("\"3 ads\"", campaign.Message);
        Assert.True(campaign.HandleInconsistencyIssues());
        Assert.Equal(new[] { 1, 2, 3 }, campaign.TorlaraAds.Select(a => a.ID));
        Assert.All(campaign.TorlaraAds, a => Assert.True(a.IsValid));

        TorlaraCampaign expired = TorlaraCampaign.FromJSON(CampaignJson(AdName(2, ahead), AdName(1, DateTime.UtcNow.AddDays(-1))));
        // Because one ad has already ended, the check fails and the ads keep their input order, 2
        // then 1, rather than being sorted by ID.
        Assert.False(expired.HandleInconsistencyIssues());
        Assert.Equal(new[] { 2, 1 }, expired.TorlaraAds.Select(a => a.ID));
    }

    static SessionStatsParsingResultValues ReadOffline()
    {
        SessionStatsParsingResultValues read = null;
        // This only works if the callback runs before GetOfflineSessionContent returns; otherwise
        // the helper returns null.
        Offline.GetOfflineSessionContent(new SessionStatsParsingResult { resultValues = v => read = v });
        return read;
    }

    [Fact]
    public void StoredSessionsAreReadAsJsonLinesOrLegacyRecords()
    {
        Sandbox.Reset();
        TorlaraLocalPaths.EnsureLocalStructure("game1");

        Assert.Equal(SessionStatsParsingResultCase.FileNotFound, ReadOffline().resultCase);

        File.WriteAllText(TorlaraLocalPaths.dataPath, "{\"a\":1}\n{\"b\":2}\n");
        SessionStatsParsingResultValues lines = ReadOffline();
        Assert.Equal(SessionStatsVersion.V4_0, lines.version);
        // The content is split on newlines, so the trailing newline yields a third, empty entry.
        Assert.Equal(new[] { "{\"a\":1}", "{\"b\":2}", "" }, lines.content);

        File.WriteAllText(TorlaraLocalPaths.dataPath, "id1|x|y\nid2|x|y\n");
        SessionStatsParsingResultValues legacy = ReadOffline();
        Assert.Equal(SessionStatsParsingResultCase.FileParsingSuccess, legacy.resultCase);
        Assert.Equal(SessionStatsVersion.Legacy, legacy.version);
        Assert.Equal(2, legacy.content.Length);
        var session = (Dictionary<string, object>)Json.Deserialize(legacy.content[0]);
        Assert.True(session.ContainsKey("Game_ID"));
        // Each pipe-separated legacy line becomes one JSON session object that has a Game_ID key
        // and a null sessions value.
        Assert.Null(session["sessions"]);
    }

    [Fact]
    public void LevelStatsCarryEachDisplaysRoundedViewTime()
    {
        Sandbox.Reset();
        LevelStats stats = new LevelStats { levelId = 2, currentTime = new DateTime(1970, 1, 1, 0, 0, 12, DateTimeKind.Utc) };
        stats.AddStatsFromDisplayLifetimeValues(new TorlaraAdDisplayValues { id = 1, displayDuration = 3.456f, mode = TorlaraAdDisplayMode.DeveloperAssigned });
        stats.AddStatsFromDisplayLifetimeValues(new TorlaraAdDisplayValues { id = 4, displayDuration = 0f, mode = TorlaraAdDisplayMode.DeveloperAssigned });
        stats.AddStatsFromDisplayLifetimeValues(new TorlaraAdDisplayValues { id = 2, displayDuration = 0.004f, mode = TorlaraAdDisplayMode.DeveloperAssigned });

        var json = (Dictionary<string, object>)Json.Deserialize(stats.ToJSON());
        Assert.Equal("12000", json["DT_Stamp"]);
        Assert.Equal("2", json["LevelNumber"]);
        Assert.Equal("devAssignedTexture>0", json["t_PO_1"]);
        // The ad with id 1 is reported under t_PO_2, and 3.456 rounds to 3.46.
        Assert.Equal("devAssignedTexture>3.46", json["t_PO_2"]);
        // 0.004 rounds to 0 at two decimals, so it shows the same as a zero duration.
        Assert.Equal("devAssignedTexture>0", json["t_PO_3"]);
        Assert.Equal("devAssignedTexture>0", json["t_PO_5"]);
        Assert.Equal(0L, json["sessionDuration"]);
    }

    [Fact]
    public void TheConsoleBuffersEveryMessageAndWritesNoLogFileOffTheWindowsEditor()
    {
        Sandbox.Reset();
        TorlaraLocalPaths.EnsureLocalStructure("game1");
        TorlaraConsole.Disable();
        TorlaraConsole.Log("quiet message");
        TorlaraConsole.Error("loud message");
        // WriteLogs appends the session-ended marker to the buffer, but no file appears at
        // logPath.
        Offline.WriteLogs();

        // Disable silences Log output but not Error output. Both messages are still buffered, in
        // call order.
        Assert.DoesNotContain("quiet message", Sandbox.Printed);
        Assert.Contains("loud message", Sandbox.Printed);
        string buffered = TorlaraConsole.GetBuilderContents();
        Assert.Contains("quiet message\nloud message\n", buffered);
        Assert.Contains("***TORLARA_SESSION_ENDED AT", buffered);
        Assert.False(File.Exists(TorlaraLocalPaths.logPath));
    }
}
