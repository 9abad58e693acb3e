/*
 * Builds each of the three scenes in code, and Register hands each scene name and its builder
 * method to Engine.RegisterScene. Every builder first replaces the shared scene dictionary, then
 * makes its objects through O, which looks a name up and creates the object only the first time.
 * So one object can be named before or after it is configured, and fields can be wired to it in
 * any order. Text and Texts add TextMesh components, while Button and the ShopClickTrack loop fill
 * many fields that point at other objects of the same scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelroRo.Display;

/// <summary>
/// Builds the game's three scenes in code, with the objects, names, tags, components and inspector
/// values that the scripts look up. Art and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    public const string GameID = "football-league";

    /// <summary>
    /// Eight teams in a fixed order; the standings and the match menu take all eight, while each
    /// opponent slot takes only the first seven, leaving out Kolkata.
    /// </summary>
    public static readonly string[] Teams = { "Mumbai", "Chennai", "Delhi", "Goa", "Kerala", "Pune", "United India", "Kolkata" };

    /// <summary>
    /// Name to object for the scene being built; each builder starts a new one, so names need be
    /// unique only within a scene, and O fails with a null reference if called before a builder
    /// sets it.
    /// </summary>
    static Dictionary<string, GameObject> scene;

    public static void Register()
    {
        Engine.RegisterScene("LoadScene", LoadScene);
        Engine.RegisterScene("Main_Menu", MainMenu);
        Engine.RegisterScene("Football_Match", FootballMatch);
    }

    /// <summary>The scene's object of that name, made on first use.</summary>
    static GameObject O(string name, bool active = true)
    {
        GameObject go;
        // The active flag counts only when the object is made: O("x", false) after an earlier
        // O("x") leaves x active.
        if (!scene.TryGetValue(name, out go))
        {
            scene[name] = go = new GameObject(name);
            go.SetActive(active);
        }
        return go;
    }

    static GameObject Text(string name, string text = "", bool active = true)
    {
        GameObject go = O(name, active);
        // Each call adds a further TextMesh, so Text is called once per name and later references
        // go through O.
        go.AddComponent<TextMesh>().text = text;
        return go;
    }

    static GameObject[] Texts(string prefix, int count, string text = "")
    {
        // Numbered from 1: Texts("myPlayer", 11) gives myPlayer1 to myPlayer11.
        return Enumerable.Range(1, count).Select(i => Text(prefix + i, text)).ToArray();
    }

    /// <summary>The multiplayer service's object, tagged np.</summary>
    static void Multiplayer()
    {
        GameObject multiplayer = O("multiplayer");
        // Both the menu and the match scene build this object the same way, found by its tag
        // rather than by name.
        multiplayer.tag = "np";
        multiplayer.AddComponent<MultiplayerService>();
    }

    static void LoadScene()
    {
        scene = new Dictionary<string, GameObject>();
        LevelLoad levelLoad = O("LevelLoad").AddComponent<LevelLoad>();
        levelLoad.gameID = GameID;
        levelLoad.waitIndicator = Text("waitIndicator", "Loading...");
    }

    static void MainMenu()
    {
        scene = new Dictionary<string, GameObject>();
        O("ADM").AddComponent<AdMobUIManager>();
        Text("sound");
        Text("textEnergyTime");
        Text("difficulty");
        Text("language");
        foreach (string name in new[] { "selection", "areyousure", "energydrink_animation", "topBar" })
            O(name).AddComponent<Animation>();

        MenuControls menu = O("CommonBG").AddComponent<MenuControls>();
        menu.origin = new Vector3(0, 0, 0);
        // The screens lie 20 units apart around the main position (0, 10, 0): calendar and squad
        // at negative x, settings at positive x, rankings above and plays below.
        menu.mainpos = new Vector3(0, 10, 0);
        menu.calendarpos = new Vector3(-20, 10, 0);
        menu.squadpos = new Vector3(-40, 10, 0);
        menu.settingspos = new Vector3(20, 10, 0);
        menu.rankingspos = new Vector3(0, 30, 0);
        menu.playspos = new Vector3(-20, -10, 0);
        menu.speed = 40;
        menu.topBar = O("topBar");
        menu.cashText = Text("cashText");
        menu.energyDrinksText = Text("energyText");
        menu.teamText = Text("teamText");
        menu.shield = O("shield");
        menu.shield.AddComponent<SpriteRenderer>();
        menu.energyDrinkAnimation = O("energydrink_animation");

        GameObject tutorial = O("tutorialAn");
        tutorial.AddComponent<Animation>();
        TutorialScript tuts = tutorial.AddComponent<TutorialScript>();
        tuts.sp1 = new Sprite { name = "tutorial page 1" };
        tuts.sp2 = new Sprite { name = "tutorial page 2" };
        tutorial.AddComponent<SpriteRenderer>();
        tutorial.AddComponent<BoxCollider>();

        TeamAssign squads = O("squadScreen").AddComponent<TeamAssign>();
        squads.myplayers = Texts("myPlayer", 11);
        squads.otherplayers = Texts("otherPlayer", 11);
        // squad("Goa") gives "Goa player 1" to "Goa player 11".
        Func<string, string[]> squad = team => Enumerable.Range(1, 11).Select(i => team + " player " + i).ToArray();
        squads.mumbaiplayers = squad("Mumbai");
        squads.chennaiplayers = squad("Chennai");
        squads.delhiplayers = squad("Delhi");
        squads.goaplayers = squad("Goa");
        squads.keralaplayers = squad("Kerala");
        squads.puneplayers = squad("Pune");
        squads.unitedindiaplayers = squad("United India");
        squads.kolkataplayers = squad("Kolkata");

        GameObject appChecker = O("AppChecker");
        // The cashText object made above with Text, not a new one.
        appChecker.AddComponent<AppCheck>().cashText = O("cashText");
        appChecker.AddComponent<InstalledAppChecker>().packageName = "com.example.roadtrip";

        GameObject myTeam = Text("myTeamName");
        myTeam.tag = "mt";
        myTeam.AddComponent<SetTeamName>();
        // Seven opponent slots, n from 1 to 7, each tagged ot and given the same seven-team list.
        for (int n = 1; n <= 7; n++)
        {
            GameObject opponent = Text("opponent" + n);
            opponent.tag = "ot";
            opponentTeamSet set = opponent.AddComponent<opponentTeamSet>();
            set.n = n;
            set.teams = Teams.Take(7).ToArray();
        }
        Multiplayer();

        TeamSelect teamSelect = O("TeamSelect").AddComponent<TeamSelect>();
        teamSelect.selectionTransform = O("selection");
        teamSelect.sLeft = O("selectLeft");
        teamSelect.sRight = O("selectRight");
        teamSelect.speed = 5;

        O("confirmButton").AddComponent<Animation>();
        // loadingAnim and drainNotice are made inactive here, before the Button calls below refer
        // to them; if Button's O calls made them first, they would start active.
        Text("loadingAnim", "Loading match...", false);
        Text("drainNotice", "Out of energy drinks", false);
        foreach (string tag in new[] { "confirm", "no", "yes", "main", "reset", "start", "settings", "back", "calendar", "standings", "play", "ads", "play1", "multi", "squad1", "sound", "dh", "dl", "ln", "lp", "exit" })
            Button(tag + "Button", tag, 1, "h");
        // The calendar's fourteen fixtures: seven at home, seven away, level 1 to 7 each.
        for (int level = 1; level <= 7; level++)
        {
            // All fourteen fixture buttons share the tag squad and differ only by level and by h
            // or a.
            Button("homeFixture" + level, "squad", level, "h");
            Button("awayFixture" + level, "squad", level, "a");
        }

        Text("replayStatus");
        Text("classicStatus");
        Text("goldStatus");
        Text("goldPrice", "1,000,000");
        Text("goldSelect", "Owned");
        // Made inactive before the shop loop points textStatusOther at it, for the same reason as
        // loadingAnim.
        Text("shortfall", "Not enough cash", false);
        O("goldLock");
        O("buyConfirm").transform.position = new Vector3(0, -42, 0);
        O("resetConfirm").transform.position = new Vector3(0, -42, 0);
        // Likewise made inactive before the loop names it as resetGame2's confirm screen.
        O("resetConfirm2", false);
        O("videoOffer");
        O("waitScreen");
        RewardedVideo video = O("rewardedVideo").AddComponent<RewardedVideo>();
        // The reward is named by strings: the CommonBG object, which carries MenuControls, and the
        // message EnergyFulled.
        video.rewardObject = "CommonBG";
        video.rewardMessage = "EnergyFulled";
        foreach (string tag in new[] { "wait", "replay", "classicball", "goldball", "spend", "refill", "video", "watch", "roadtrip", "sure", "cancel", "resetGame", "resetGame2" })
        {
            ShopClickTrack button = O(tag + "Button").AddComponent<ShopClickTrack>();
            button.tagb = tag;
            button.watchReplayStatus = O("replayStatus");
            button.rewardUser = O("rewardedVideo");
            // classicball shows its status in classicStatus and the other in goldStatus, goldball
            // the reverse; every other tag uses goldStatus and shortfall.
            button.textStatus = O(tag == "classicball" ? "classicStatus" : "goldStatus");
            button.textStatusOther = O(tag == "classicball" ? "goldStatus" : tag == "goldball" ? "classicStatus" : "shortfall");
            // goldball gets goldLock, watch gets videoOffer, and all others resetConfirm.
            button.lockg = O(tag == "goldball" ? "goldLock" : tag == "watch" ? "videoOffer" : "resetConfirm");
            // Confirm screens: goldball buyConfirm, wait waitScreen, resetGame2 resetConfirm2, all
            // others resetConfirm.
            button.confirmScreen = O(tag == "goldball" ? "buyConfirm" : tag == "wait" ? "waitScreen" : tag == "resetGame2" ? "resetConfirm2" : "resetConfirm");
            button.displayMessage = O("goldPrice");
            button.displaySelect = O("goldSelect");
        }
        // Must follow the loop: resetGame2's button gets itself as rewardUser in place of the
        // rewardedVideo object the loop set.
        O("resetGame2Button").GetComponent<ShopClickTrack>().rewardUser = O("resetGame2Button");

        ScoreSort standings = O("ScoreSort").AddComponent<ScoreSort>();
        standings.teams = Teams.ToArray();
        // Every array here has 8 entries, one per team in Teams.
        standings.sorted = new int[8];
        standings.standingsScore = new int[8];
        standings.teamSorted = new string[8];
        standings.bools = new bool[8];
        standings.bools1 = new bool[8];
        standings.ts = Texts("standingPoints", 8);
        standings.tns = Texts("standingTeam", 8);

        Trophies trophies = O("Trophies").AddComponent<Trophies>();
        // Seven trophies a side, matching the seven home and seven away fixtures.
        trophies.atrophies = Enumerable.Range(1, 7).Select(i => O("awayTrophy" + i)).ToArray();
        trophies.htrophies = Enumerable.Range(1, 7).Select(i => O("homeTrophy" + i)).ToArray();
        trophies.sa = new int[7];
        trophies.sh = new int[7];
        trophies.gameComplete = Text("gameComplete", "Game complete!", false);

        WonLostBlankAssign calendar = O("WonLostBlankAssign").AddComponent<WonLostBlankAssign>();
        // These fixture objects already carry the SelectionButtons added in the calendar loop; O
        // returns them unchanged.
        calendar.homeb = Enumerable.Range(1, 7).Select(i => O("homeFixture" + i)).ToArray();
        calendar.awayb = Enumerable.Range(1, 7).Select(i => O("awayFixture" + i)).ToArray();
        // Each of the seven home and seven away results starts as "-".
        calendar.hwlb = Texts("homeResult", 7, "-");
        calendar.awlb = Texts("awayResult", 7, "-");
        calendar.hwlbints = new int[7];
        calendar.awlbints = new int[7];

        O("teamScroller").AddComponent<TeamMenuEffect>();
        O("clock").AddComponent<TimeMagic>();
        O("leagueBanner").AddComponent<AnIFL>();
    }

    static void Button(string name, string tag, int playint, string hora)
    {
        // Every selection button gets these same settings; only the name, tag, level and side
        // differ between calls.
        SelectionButtons button = O(name).AddComponent<SelectionButtons>();
        button.tagb = tag;
        button.initialSize = new Vector3(1, 1, 1);
        // Hover scale is 10 percent larger in x and y, with z unchanged.
        button.hoverSize = new Vector3(1.1f, 1.1f, 1);
        // The difficulty, speed, stamina, language and timeFactor arrays each have three entries.
        button.difficulty = new[] { "Easy", "Medium", "Hard" };
        button.speed = new[] { 0.8f, 1f, 1.2f };
        button.stamina = new[] { 1.2f, 1f, 0.8f };
        button.languages = new[] { "English", "Hindi", "Bengali" };
        button.timeFactor = new[] { 1f, 1.5f, 2f };
        button.hora = hora;
        button.playint = playint;
        button.loadAnim = O("loadingAnim");
        button.a = O("backButton");
        button.b = O("squad1Button");
        button.c = O("startButton");
        button.c1 = O("settingsButton");
        button.c2 = O("multiButton");
        button.drainEnergy = O("drainNotice");
    }

    static void FootballMatch()
    {
        scene = new Dictionary<string, GameObject>();
        O("ADM").AddComponent<AdMobUIManager>();
        O("Main Camera");
        O("ShowVideo").AddComponent<ShowVideo>();
        O("RecordingGamePlay").AddComponent<RecordingGamePlay>();
        Multiplayer();

        GameMenuControls menu = O("menu").AddComponent<GameMenuControls>();
        menu.guiscr = O("gui");
        menu.pausescr = O("pauseScreen");
        menu.controls = O("controls");
        menu.gamescr = O("gameScreen");
        menu.halftimescr = O("halftimeScreen");
        menu.gameoverscr = O("gameOverScreen");
        menu.animateg = O("animateG");
        menu.worlo = Text("resultText");
        menu.currentCash = Text("currentCash");
        menu.rewardCash = Text("rewardCash");
        menu.finalCash = Text("finalCash");
        menu.teamNames = Teams.ToArray();
        menu.teamPoints = new int[8];
        menu.blank = new int[8];

        // Made inactive ahead of the loop that hands it to every GameButtons as lo.
        Text("loadingScreen", "Loading...", false);
        foreach (string tag in new[] { "pause", "resume", "restart", "menu", "quit", "shareReplay", "watchReplay" })
        {
            GameButtons button = O(tag + "Button").AddComponent<GameButtons>();
            button.tagb = tag;
            button.initialSize = new Vector3(1, 1, 1);
            button.hoverSize = new Vector3(1.1f, 1.1f, 1);
            button.lo = O("loadingScreen");
        }
        O("GameEscape").AddComponent<GameEscape>();
        // Text returns the object, so GetName sits on the same object as its TextMesh.
        Text("localName").AddComponent<GetName>().localOrVisit = "Local";
        Text("visitName").AddComponent<GetName>().localOrVisit = "Visit";

        GameObject ball = O("ball");
        ball.AddComponent<Renderer>();
        BallTexture ballTexture = ball.AddComponent<BallTexture>();
        ballTexture.classicBall = new Material { name = "Classic ball" };
        // The two placeholder materials differ only by name.
        ballTexture.goldBall = new Material { name = "Gold ball" };
        O("ballMarker").AddComponent<FollowTransform>().targetTransform = ball.transform;
        O("jumpButton").AddComponent<GUITexture>();
        // The same jumpButton object as the line above, which already has its GUITexture.
        O("jumpButton").AddComponent<Jump_Button>().player = ball;
        O("recordingInit").AddComponent<ToInitRecording>();
        O("finalScore").AddComponent<FinalScore>();
        for (int id = 1; id <= 3; id++)
        {
            GameObject hoarding = O("hoarding" + id);
            hoarding.AddComponent<Renderer>();
            // Three hoardings, ids 1 to 3, each given a Renderer before its TorlaraAdDisplay.
            hoarding.AddComponent<TorlaraAdDisplay>().id = id;
        }
    }
}
