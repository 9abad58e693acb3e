/*
 * Drives the game's scenes through the Sandbox helpers. Each test loads a scene with chosen
 * PlayerPrefs, taps objects by name, steps simulated frames, and then checks text meshes, which
 * objects are active, transform positions, prefs and printed output. PlayerPrefs are the state the
 * scenes share, so most asserts read a pref as the visible result of a tap or a timer. Several
 * tests chain scenes to show that a value written in one scene is read by the next. Load resets
 * the player first, so no test depends on another's prefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using WelroRo.Local;
using Xunit;
using static Sandbox;

/// <summary>The game's jobs, run through the scenes as the start program builds them.</summary>
public class GameTests
{
    /// <summary>
    /// Panel slides move this background object, so its position tells the tests which menu panel
    /// is showing.
    /// </summary>
    static Vector3 MenuPosition { get { return GameObject.Find("CommonBG").transform.position; } }

    [Fact]
    public void BootWaitsASecondStartsTheSdkAndLoadsTheMainMenu()
    {
        // The boot scene runs 1.2 s in total here. At 0.8 s it is still showing, but the SDK has
        // already made its local folder. Crossing the one-second mark loads the menu, which is
        // scene index 1.
        Load("LoadScene");
        Run(0.8f);
        Assert.Equal("LoadScene", Application.loadedLevelName);
        Assert.True(Directory.Exists(TorlaraLocalPaths.prophetDirectory));
        Run(0.4f);
        Assert.Equal("Main_Menu", Application.loadedLevelName);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SeasonSetupNamesBothSidesAndRunsTheTutorial()
    {
        // Goa is the local team and ci is 3. The selection and confirmation animations must both
        // be playing before each tap can reach its button.
        Load("Main_Menu", "Local", "Goa", "ci", 3);
        Assert.True(GameObject.Find("selection").GetComponent<Animation>().isPlaying);
        Click("confirmButton");
        Assert.True(GameObject.Find("areyousure").GetComponent<Animation>().isPlaying);
        Click("yesButton");

        // Confirming sets Reset to 1 and fills Ot1 to Ot7 with the seven opponents in this order,
        // so opponent4 shows the fourth one, Kerala.
        Assert.Equal(1, PlayerPrefs.GetInt("Reset"));
        Assert.Equal(new[] { "Mumbai", "Chennai", "Delhi", "Kerala", "Pune", "United India", "Kolkata" },
            Enumerable.Range(1, 7).Select(n => PlayerPrefs.GetString("Ot" + n)));
        Assert.Equal("Kerala", Text("opponent4"));
        Assert.Equal("Goa", Text("myTeamName"));
        Assert.Equal("Goa", Text("teamText"));
        // After seven seconds the tutorial is on its second page and its collider is off, so it no
        // longer takes taps.
        Run(7);
        GameObject tutorial = GameObject.Find("tutorialAn");
        Assert.Equal("tutorial page 2", tutorial.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(tutorial.GetComponent<BoxCollider>().enabled);

        // The reference is taken before the reset tap. One frame later it compares equal to null
        // because the scene was reloaded and its objects destroyed, while a new CommonBG exists.
        GameObject menu = GameObject.Find("CommonBG");
        Click("resetButton");
        Engine.Frame(0.02f);
        Assert.Equal(0, PlayerPrefs.GetInt("Reset"));
        Assert.True(menu == null && GameObject.Find("CommonBG") != null);
    }

    [Fact]
    public void MenuButtonsSlideToEachPanel()
    {
        // Cash of 2500 is shown with a thousands separator, and the shield sprite is chosen by the
        // local team's name.
        Load("Main_Menu", "Local", "Pune", "Reset", 1, "Cash", 2500);
        Assert.Equal("2,500", Text("cashText"));
        Assert.Equal("Textures/Shield_Pune", GameObject.Find("shield").GetComponent<SpriteRenderer>().sprite.name);
        // Each tuple holds a button to tap and the x and y the menu background must reach. The two
        // seconds after each tap let the slide finish before its absolute position is checked.
        foreach (var step in new[] { Tuple.Create("start", -20, 10), Tuple.Create("settings", 20, 10), Tuple.Create("back", 0, 10),
            Tuple.Create("standings", 0, 30), Tuple.Create("play", -20, -10), Tuple.Create("squad1", -40, 10),
            Tuple.Create("main", -20, 10), Tuple.Create("calendar", -20, 10) })
        {
            Click(step.Item1 + "Button");
            Run(2);
            Assert.Equal(new Vector3(step.Item2, step.Item3, 0), MenuPosition);
        }
        // One of these visits records ShopClick as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ShopClick"));
    }

    [Fact]
    public void SettingsToggleSoundAndWrapDifficultyAndLanguage()
    {
        // After a reset the defaults apply, so sound starts ON, and the sound tap mutes the
        // listener at once.
        Load("Main_Menu");
        Assert.Equal("ON", Text("sound"));
        Click("soundButton");
        Assert.Equal("OFF", Text("sound"));
        Assert.Equal(0f, AudioListener.volume);

        // Each difficulty tap writes a tuning pref along with its label, so every step checks one
        // pref next to the text.
        Click("dlButton");
        Assert.Equal("Hard", Text("difficulty"));
        Assert.Equal(1.2f, PlayerPrefs.GetFloat("Speed"));
        Click("dhButton");
        Assert.Equal("Easy", Text("difficulty"));
        Assert.Equal(1.2f, PlayerPrefs.GetFloat("Stamina"));

        // Language works in the same way: the previous-language tap shows Bengali and sets
        // TimeFactor 2, and the next tap returns to English with index 0.
        Click("lpButton");
        Assert.Equal("Bengali", Text("language"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("TimeFactor"));
        Click("lnButton");
        Assert.Equal("English", Text("language"));
        Assert.Equal(0, PlayerPrefs.GetInt("Language"));
    }

    [Fact]
    public void TheEnergyTickCountsDownOnceASecond()
    {
        // With three drinks and no saved countdown, the timer starts at a full 30 minutes, shown
        // unpadded as 30:0. One second later it reads 29:59, and fifty seconds after that 29:09,
        // so it loses one second per second of frames.
        Load("Main_Menu", "ED", 3);
        Assert.Equal("Refill in 30:0", Text("textEnergyTime"));
        Run(1);
        Assert.Equal("Refill in 29:59", Text("textEnergyTime"));
        Run(50);
        Assert.Equal("Refill in 29:09", Text("textEnergyTime"));
    }

    [Fact]
    public void TheTickRefillsADrinkAtZeroAndShowsFullAtFive()
    {
        // SavedTime 2 with a timestamp of now leaves two seconds on the countdown. After one
        // second it reads 00:01, the next second refills the fourth drink to 5/5, and once full
        // the timer reads Energy full.
        Load("Main_Menu", "ED", 4, "FirstTime", 1, "SavedTime", 2, "TimeStampNow", DateTime.Now.ToBinary().ToString());
        Run(1);
        Assert.Equal("Refill in 00:01", Text("textEnergyTime"));
        Run(1);
        Assert.Equal("5/5", Text("energyText"));
        Run(1);
        Assert.Equal("Energy full", Text("textEnergyTime"));
    }

    [Fact]
    public void TimeSpentClosedRefillsDrinks()
    {
        // Closed for 200 s with 100 s left: the first 100 s finish the countdown and add a drink,
        // 2 to 3. The other 100 s come off a fresh 1800 s period, leaving 1700 s, shown as 28:20.
        Load("Main_Menu", "ED", 2, "FirstTime", 1, "SavedTime", 100, "TimeStampNow", DateTime.Now.AddSeconds(-200).ToBinary().ToString());
        Assert.Equal("3/5", Text("energyText"));
        Assert.Equal("Refill in 28:20", Text("textEnergyTime"));
    }

    [Fact]
    public void AMissingTimeStampLeavesTheCountdownWithinAPeriod()
    {
        // FirstTime is set but TimeStampNow is not, so there is no closed time to apply. After the
        // play tap spends a drink, the minutes shown must still lie within one period, 0 to 29.
        Load("Main_Menu", "FirstTime", 1);
        Run(0.5f);
        Click("play1Button");
        Run(0.6f);
        Assert.Equal("4/5", Text("energyText"));
        Assert.InRange(int.Parse(Text("textEnergyTime").Substring("Refill in ".Length).Split(':')[0]), 0, 29);
    }

    [Fact]
    public void AFixtureFillsBothSquadsOrShowsTheDrainNotice()
    {
        // With ED at 0, an away fixture only shows the drain notice. With ED at 1, the same tap
        // sets up fixture 5 away to Pune and slides to the squad panel at -40, 10, where both
        // line-ups are named after their teams.
        Load("Main_Menu", "ED", 0, "Local", "Delhi", "ci", 2);
        Click("awayFixture5");
        Assert.True(Active("drainNotice"));

        PlayerPrefs.SetInt("ED", 1);
        Click("awayFixture5");
        Run(2);
        Assert.Equal("Pune", PlayerPrefs.GetString("Visit"));
        Assert.Equal("a", PlayerPrefs.GetString("HOA"));
        Assert.Equal(5, PlayerPrefs.GetInt("Level"));
        Assert.Equal(new Vector3(-40, 10, 0), MenuPosition);
        Assert.Equal("Delhi player 1", Text("myPlayer1"));
        Assert.Equal("Pune player 11", Text("otherPlayer11"));
    }

    [Fact]
    public void KickOffDrainsADrinkShowsTheInterstitialAndLoadsTheMatch()
    {
        // Kick-off clears Multiplayer, spends one of the five default drinks, and hides the menu
        // buttons behind the loading animation. The match scene is loaded within 1.2 s.
        Load("Main_Menu", "Multiplayer", 1);
        Click("play1Button");
        Assert.Equal(0, PlayerPrefs.GetInt("Multiplayer"));
        Assert.Equal(4, PlayerPrefs.GetInt("ED"));
        Assert.False(Active("play1Button") || Active("backButton"));
        Assert.True(Active("loadingAnim"));
        Assert.Equal(2, Count("CJJCJ"));
        Run(1.2f);
        Assert.Equal("Football_Match", Application.loadedLevelName);

        // With AdsDisable at 1, the CJJCJ marker is printed once instead of twice. The 0.1 s run
        // lets the menu finish starting before the tap.
        Load("Main_Menu", "AdsDisable", 1);
        Run(0.1f);
        Click("play1Button");
        Assert.Equal(1, Count("CJJCJ"));
    }

    [Fact]
    public void TheMatchScreensPauseHalveAndJudgeTheResult()
    {
        // The match starts at time scale 1.2. Halftime pauses it at 0, swaps the screens and
        // prints that an interstitial was shown.
        Load("Football_Match", "Local", "Goa", "Visit", "Pune", "Level", 2, "HOA", "a");
        Assert.Equal(1.2f, Time.timeScale);
        GameObject.Find("menu").SendMessage("Halftime");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("halftimeScreen") && !Active("gameScreen"));
        Assert.Contains("AdMob: interstitial shown", Printed);

        // A 2-0 result at level 2, side a, gives Goa 10 points both in its total and in the
        // fixture record. It also marks LevelCompletea2, counts one game played and shows a video
        // ad. Mumbai gets a fixture record of 1 because other teams are simulated at game over.
        PlayerPrefs.SetInt("ScoreLocal", 2);
        PlayerPrefs.SetInt("ScoreVisit", 0);
        GameObject.Find("menu").SendMessage("GameOver");
        Assert.Equal("You Win!", Text("resultText"));
        Assert.Equal("30,000", Text("finalCash"));
        Assert.Equal(10, PlayerPrefs.GetInt("ScoreGoa"));
        Assert.Equal(10, PlayerPrefs.GetInt("ScoreOfLevel2AtaOfTeamGoa"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCompletea2"));
        Assert.Equal(1, PlayerPrefs.GetInt("GamesPlayed"));
        Assert.Contains("Video ad shown", Printed);
        Assert.Equal(1, PlayerPrefs.GetInt("ScoreOfLevel2AtaOfTeamMumbai"));
        Assert.True(Active("gameOverScreen"));
    }

    /// <summary>
    /// Plays out a result without a real match: it sets both scores, reloads the match scene, and
    /// sends GameOver after one frame so the scene's start code has run. Prefs carry over, so
    /// repeated calls replay the same fixture.
    /// </summary>
    static void Judge(int local, int visit)
    {
        PlayerPrefs.SetInt("ScoreLocal", local);
        PlayerPrefs.SetInt("ScoreVisit", visit);
        Engine.LoadScene("Football_Match");
        Engine.Frame(0.02f);
        GameObject.Find("menu").SendMessage("GameOver");
    }

    [Fact]
    public void JudgeGivesPointsOncePerFixtureAndCashByResult()
    {
        // One fixture, level 1 at home, is judged seven times starting from zero cash.
        Load("Main_Menu", "Local", "Goa", "Visit", "Pune", "Level", 1, "HOA", "h", "Cash", 0);
        Judge(1, 1);
        Assert.Equal("Match Tie!", Text("resultText"));
        Assert.Equal(5, PlayerPrefs.GetInt("ScoreGoa"));
        Assert.Equal(5, PlayerPrefs.GetInt("ScorePune"));
        // The asserts show a fixture's points only rise. The first tie gives both sides 5, a
        // second tie adds nothing, and the 3-0 win lifts Goa to 10. Later wins and ties leave 10,
        // while Wins still counts both wins.
        Judge(0, 0);
        Assert.Equal(5, PlayerPrefs.GetInt("ScoreGoa"));
        Judge(3, 0);
        Assert.Equal(10, PlayerPrefs.GetInt("ScoreGoa"));
        Judge(4, 1);
        Assert.Equal(10, PlayerPrefs.GetInt("ScoreGoa"));
        Assert.Equal(2, PlayerPrefs.GetInt("Wins"));
        Judge(2, 2);
        Judge(1, 0);
        Assert.Equal(10, PlayerPrefs.GetInt("ScoreGoa"));
        Judge(0, 2);
        Assert.Equal("You Lose!", Text("resultText"));
        Assert.Equal(10, PlayerPrefs.GetInt("ScorePune"));
        // Cash earned per call, in order: tie 500, tie 500, 3-0 30000, 4-1 40000, tie 500, 1-0
        // 10000, loss 1000.
        Assert.Equal(500 + 500 + 30000 + 40000 + 500 + 10000 + 1000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("Losses"));

        // With Multiplayer set, game over also posts the local score.
        PlayerPrefs.SetInt("Multiplayer", 1);
        Judge(2, 1);
        Assert.Contains("Multiplayer: score 2 posted", Printed);
    }

    [Fact]
    public void OtherTeamsAreSimulatedOncePerFixtureAndCappedAt140()
    {
        // No match scores are set, so the judged result is 0-0 and Goa gets 5. Mumbai at 150 is
        // cut to 140 and Delhi at 139 may rise only to 140. Kolkata's level 3 home fixture is
        // recorded as 1. A second GameOver leaves Kolkata's total as it was, so each fixture is
        // simulated once.
        Load("Football_Match", "Local", "Goa", "Visit", "Pune", "Level", 3, "HOA", "h", "ScoreMumbai", 150, "ScoreDelhi", 139, "ScoreKolkata", 20);
        GameObject.Find("menu").SendMessage("GameOver");
        Assert.Equal(140, PlayerPrefs.GetInt("ScoreMumbai"));
        Assert.InRange(PlayerPrefs.GetInt("ScoreDelhi"), 139, 140);
        int kolkata = PlayerPrefs.GetInt("ScoreKolkata");
        Assert.Equal(1, PlayerPrefs.GetInt("ScoreOfLevel3AthOfTeamKolkata"));
        Assert.Equal(5, PlayerPrefs.GetInt("ScoreGoa"));
        GameObject.Find("menu").SendMessage("GameOver");
        Assert.Equal(kolkata, PlayerPrefs.GetInt("ScoreKolkata"));
    }

    [Fact]
    public void InMatchButtonsPauseResumeReplayReloadAndQuit()
    {
        // The game boots first so the SDK is running before the match scene. The 1.2 s is the boot
        // time seen in the first test.
        Load("LoadScene");
        Run(1.2f);
        Engine.LoadScene("Football_Match");
        Engine.Frame(0.02f);
        Click("pauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("pauseScreen"));
        Click("resumeButton");
        Assert.Equal(1.2f, Time.timeScale);
        // Both replay buttons only print what they pass on to recording.
        Click("shareReplayButton");
        Click("watchReplayButton");
        Assert.Contains("Recording: sharing the replay", Printed);
        Assert.Contains("Recording: playing the last game", Printed);

        // Restart reloads the match scene, which destroys the old menu object, and clears
        // Multiplayer.
        PlayerPrefs.SetInt("Multiplayer", 1);
        GameObject oldMenu = GameObject.Find("menu");
        Click("restartButton");
        Engine.Frame(0.02f);
        Assert.True(oldMenu == null && Application.loadedLevelName == "Football_Match");
        Assert.Equal(0, PlayerPrefs.GetInt("Multiplayer"));

        // The menu button and a held escape key both return to the main menu. The key list is
        // cleared so later frames don't see escape still held.
        Click("menuButton");
        Engine.Frame(0.02f);
        Assert.Equal("Main_Menu", Application.loadedLevelName);
        Engine.LoadScene("Football_Match");
        Engine.heldKeys.Add("escape");
        Run(0.2f);
        Assert.Equal("Main_Menu", Application.loadedLevelName);
        Engine.heldKeys.Clear();

        Engine.LoadScene("Football_Match");
        Engine.Frame(0.02f);
        Click("quitButton");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void ScenePiecesNameTheTeamsDressTheBallAndScroll()
    {
        // Ball 1 gives the ball the gold material, and the marker follows the ball's position
        // within 0.1 s.
        Load("Football_Match", "Local", "Goa", "Visit", "Pune", "Ball", 1);
        Assert.Equal("Goa", Text("localName"));
        Assert.Equal("Pune", Text("visitName"));
        Assert.Equal("Gold ball", GameObject.Find("ball").GetComponent<Renderer>().material.name);
        GameObject.Find("ball").transform.position = new Vector3(3, 4, 5);
        Run(0.1f);
        Assert.Equal(new Vector3(3, 4, 5), GameObject.Find("ballMarker").transform.position);

        // The menu prints the day. A scroller at 12.95 is put at -12 on the next frame, and the
        // frame after that moves it 0.1 along.
        Load("Main_Menu");
        Assert.Contains("Day: ", Printed);
        Transform scroller = GameObject.Find("teamScroller").transform;
        scroller.position = new Vector3(12.95f, 0, 0);
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(-12, 0, 0), scroller.position);
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(-11.9f, 0, 0), scroller.position);
    }

    [Fact]
    public void StandingsSortPointsAndStarThePlayersTeam()
    {
        // Teams are sorted by points, teams with no score show 0, and the local team Delhi gets a
        // star.
        Load("Main_Menu", "Local", "Delhi", "ScoreMumbai", 10, "ScoreGoa", 30, "ScoreDelhi", 20, "ScoreKolkata", 5);
        Assert.Equal(new[] { "30", "20", "10", "5", "0" }, Enumerable.Range(1, 5).Select(i => Text("standingPoints" + i)));
        Assert.Equal(new[] { "Goa", "Delhi*", "Mumbai", "Kolkata", "Chennai" }, Enumerable.Range(1, 5).Select(i => Text("standingTeam" + i)));
    }

    [Fact]
    public void WonFixturesShowTrophiesAndAllFourteenCompleteTheGameOnce()
    {
        // A fixture record of 10 (a win) shows that fixture's trophy, and 5 (a tie) shows none.
        Load("Main_Menu", "Local", "Goa", "ScoreOfLevel3AthOfTeamGoa", 10, "ScoreOfLevel4AthOfTeamGoa", 5);
        Assert.True(Active("homeTrophy3"));
        Assert.False(Active("homeTrophy4") || Active("awayTrophy3"));

        // With all fourteen fixtures won, the first menu load shows gameComplete and the next load
        // does not, so it appears only once.
        for (int level = 1; level <= 7; level++)
            foreach (string side in new[] { "a", "h" })
                PlayerPrefs.SetInt("ScoreOfLevel" + level + "At" + side + "OfTeamGoa", 10);
        Engine.LoadScene("Main_Menu");
        Engine.Frame(0.02f);
        Assert.True(Active("gameComplete"));
        Engine.LoadScene("Main_Menu");
        Engine.Frame(0.02f);
        Assert.False(Active("gameComplete"));
    }

    [Fact]
    public void CalendarLabelsStayAsTheCodeSetsThem()
    {
        // LevelComplete values 1, 2 and 3 all leave the result labels empty, and 9 shows a dash.
        // The test keeps these labels as the scene sets them.
        Load("Main_Menu", "LevelCompleteh1", 1, "LevelCompletea2", 2, "LevelCompleteh3", 3, "LevelCompletea4", 9);
        Assert.Equal("", Text("homeResult1"));
        Assert.Equal("", Text("awayResult2"));
        Assert.Equal("", Text("homeResult3"));
        Assert.Equal("-", Text("awayResult4"));
    }

    [Fact]
    public void TheGoldBallIsLockedPricedAndSelectedOnceOwned()
    {
        // With 2 games played, the gold ball stays locked even with enough cash; at 3 it unlocks
        // and the buy confirmation moves to y 0. 999,999 is short, so the shortfall notice shows
        // for about five seconds and no cash is taken. At 1,200,000 the buy leaves 200,000, so the
        // price is 1,000,000.
        Load("Main_Menu", "GamesPlayed", 2, "Cash", 999999);
        Assert.True(Active("goldLock"));
        Click("goldballButton");
        Assert.True(Active("goldLock"));

        PlayerPrefs.SetInt("GamesPlayed", 3);
        Click("goldballButton");
        Assert.False(Active("goldLock"));
        Assert.Equal(0f, GameObject.Find("buyConfirm").transform.position.y);
        Click("spendButton");
        Assert.True(Active("shortfall"));
        Run(5.1f);
        Assert.False(Active("shortfall"));
        Assert.Equal(999999, PlayerPrefs.GetInt("Cash"));

        PlayerPrefs.SetInt("Cash", 1200000);
        Click("spendButton");
        Assert.Equal(200000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("GoldBall"));
        Assert.Equal("SELECTED", Text("goldStatus"));
        // The owned ball carries into the match scene, and the two ball buttons switch the Ball
        // pref between 0 and 1 and swap the status labels.
        Engine.LoadScene("Football_Match");
        Engine.Frame(0.02f);
        Assert.Equal("Gold ball", GameObject.Find("ball").GetComponent<Renderer>().material.name);
        Engine.LoadScene("Main_Menu");
        Engine.Frame(0.02f);
        Click("classicballButton");
        Assert.Equal(0, PlayerPrefs.GetInt("Ball"));
        Click("goldballButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Ball"));
        Assert.Equal("SELECT", Text("classicStatus"));
    }

    [Fact]
    public void TheShopRewardsVideosChecksTheAppAndResetsTheGame()
    {
        // Enabling replay sets WatchStatus to 1. Each of the three reward buttons refills ED from
        // 1 to 5 within 2.5 s, and the video offer ends off screen at y -42.
        Load("Main_Menu", "ED", 1);
        Click("replayButton");
        Assert.Equal("ENABLED", Text("replayStatus"));
        Assert.Equal(1, PlayerPrefs.GetInt("WatchStatus"));
        foreach (string button in new[] { "refillButton", "videoButton", "watchButton" })
        {
            PlayerPrefs.SetInt("ED", 1);
            Click(button);
            Run(2.5f);
            Assert.Equal(5, PlayerPrefs.GetInt("ED"));
        }
        Assert.Equal(-42f, GameObject.Find("videoOffer").transform.position.y);

        // The app check prints Nothing until the package is listed, then pays out, and the cash
        // text updates at once. The list is cleared so no later test sees the package.
        Click("roadtripButton");
        Assert.Contains("Nothing", Printed);
        InstalledAppChecker.installedPackages.Add("com.example.roadtrip");
        Click("roadtripButton");
        InstalledAppChecker.installedPackages.Clear();
        Assert.Equal(510000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("510,000", Text("cashText"));

        // Resetting the game takes two confirmations. Cancel sends the first panel back to -42,
        // and wait closes the wait screen. The second confirmation reloads the boot scene and
        // removes Cash, so its default value comes back.
        Click("resetGameButton");
        Assert.Equal(0f, GameObject.Find("resetConfirm").transform.position.y);
        Click("cancelButton");
        Assert.Equal(-42f, GameObject.Find("resetConfirm").transform.position.y);
        Click("waitButton");
        Assert.False(Active("waitScreen"));
        Click("resetGame2Button");
        Assert.True(Active("resetConfirm2"));
        Click("sureButton");
        Engine.Frame(0.02f);
        Assert.Equal("LoadScene", Application.loadedLevelName);
        Assert.Equal(10000, PlayerPrefs.GetInt("Cash", 10000));
    }

    [Fact]
    public void HeldKeysAddCashAndWipeThePrefs()
    {
        // Holding p for 0.5 s means five 0.1 s frames, adding 1 cash per frame: 50 becomes 55.
        // Holding r deletes the prefs, so both keys read their -1 default.
        Load("Main_Menu", "Cash", 50);
        Engine.heldKeys.Add("p");
        Run(0.5f);
        Engine.heldKeys.Clear();
        Assert.Equal(55, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("55", Text("cashText"));
        Engine.heldKeys.Add("r");
        Run(0.1f);
        Engine.heldKeys.Clear();
        Assert.False(PlayerPrefs.GetInt("Cash", -1) != -1 || PlayerPrefs.GetInt("Reset", -1) != -1);
    }

    [Fact]
    public void MultiplayerOpensTheDashboard()
    {
        // The multiplayer button sets the Multiplayer pref and opens the dashboard.
        Load("Main_Menu");
        Click("multiButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Multiplayer"));
        Assert.Contains("Multiplayer: dashboard opened", Printed);
    }

    [Fact]
    public void TheExitButtonEndsTheGame()
    {
        // The exit button is on the menu reached after the boot time has passed.
        Load("LoadScene");
        Run(1.2f);
        Click("exitButton");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void TheInterstitialIsRequestedAtStartAndShownOnDF()
    {
        // The interstitial is requested when the match starts, and a DF message sent to ADM shows
        // it. Each check reads the last printed line.
        Load("Football_Match");
        Assert.EndsWith("AdMob: interstitial requested for ca-app-pub-0000000000000000/0000000000", Printed.Trim());
        GameObject.Find("ADM").SendMessage("DF");
        Assert.EndsWith("AdMob: interstitial shown", Printed.Trim());
    }
}
