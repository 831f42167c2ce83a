/*
 * The first class runs the player process much as ScreensTests does, and shares one long job-hunt
 * run, Hunt, among several tests, so that script runs once per test process. Out picks a command's
 * output block from a transcript and Date reads the last date shown in it. The second class calls
 * game classes directly in this process: Fresh destroys every root object EngineLoop lists, points
 * PlayerPrefs and the Debug log at a new temp file and returns a new "Global" object, and tests
 * then advance time with EngineLoop. Its "game state" collection keeps xUnit from running it in
 * parallel with other tests in that collection, since GameData, Time.timeScale and Screen size are
 * static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using ByteDance.Union;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Settings, sound, save and resume, rewarded ads, event and crash logs (jobs 16 to 20), through the player.</summary>
public class SettingsAndServicesTests
{
    /// <summary>A new game hunted to an offer, with two rewarded videos in the first interview.</summary>
    static readonly Lazy<(string Screen, string Log, string Prefs)> Hunt = new(() =>
    {
        string prefs = PlayerRun.NewPrefs();
        // The script sends one resume and reaches an interview; it watches two rewarded videos,
        // asks for a looping effect during the second video and again after it, then stops the
        // effect twice before finishing two interviews and reaching an offer week.
        string screen = PlayerRun.Run("call Page_CreateCharacter NextAvatar; call Page_CreateCharacter Continue; wait 5; "
            + "call Page_Recruitment Continue; wait 5; call ListEventOption#1 ButtonClick; call Page_SubmitResume ButtonClick; wait 1; "
            + "call Page_Recruitment Continue; wait 5; call Page_Recruitment Continue; wait 5; call ListEventOption#1 ButtonClick; wait 5; "
            + "call Page_ChatInterview ViewAD; show; wait 2; show; call Page_ChatInterview ViewAD; call SoundManager PlayEx_loop breath; wait 2; "
            + "call SoundManager PlayEx_loop breath; call SoundFxPlayProxy Stop; call SoundFxPlayProxy Stop; "
            + "call Page_ChatInterview ChooseOption 0; wait 5; call Page_ChatInterview ButtonClick; wait 1; "
            + "call Page_Recruitment Continue; wait 5; call Page_Recruitment Continue; wait 5; call ListEventOption#1 ButtonClick; wait 5; "
            + "call Page_ChatInterview ChooseOption 0; wait 5; call Page_ChatInterview ButtonClick; wait 1; "
            + "call Page_Recruitment Continue; wait 5; call Page_Recruitment Continue; wait 5; show", prefs);
        // Screen and Log are captured strings, so they stay fixed even though later runs resume
        // from Prefs and change that save file.
        return (screen, File.ReadAllText(prefs + ".log"), prefs);
    });

    /// <summary>What the n-th command that starts with these words printed (the start screen is block 0).</summary>
    static string Out(string screen, string command, int n = 1)
    {
        // The leading newline lets the start screen, which has no prompt before it, become block 0
        // of the split. Each later block begins with its echoed command, so StartsWith selects
        // blocks. An empty command matches every block, so Out(screen, "") is the start screen.
        // ElementAt throws when fewer than n blocks match.
        return ("\n" + screen).Split("\n> ").Where(b => b.StartsWith(command)).ElementAt(n - 1);
    }

    /// <summary>
    /// The last match of each field is taken, so the latest screen in the text decides; no match at
    /// all makes Last throw.
    /// </summary>
    static string Date(string screen) => string.Join("-", new[] { "Year", "Month", "Day" }
        .Select(f => Regex.Matches(screen, "Text" + f + ": (\\d+)").Last().Groups[1].Value));

    [Fact]
    public void SettingsSaveVolumesLevelUpJumpRaiseAddMoneyAndSkipBadInput()
    {
        string prefs = PlayerRun.NewPrefs();
        // The seed is a save at level 2 with company 1 and job 1.
        File.WriteAllText(prefs, "{\"GAME_LEVELPROGRESS\": 1, \"GAME_Level\": 2, \"GAME_CompanyId\": 1, \"GAME_JobId\": 1}");
        // The first Settings page gets bad input, the ID "abc", "99" and "x", together with toggle
        // 1. Two later pages set event IDs 105 and then 7, the second with side event 2 and 300
        // money.
        string screen = PlayerRun.Run("call Page_Recruitment OpenSetting; set Page_Setting.SoundSlider 0; "
            + "set Page_Setting.MusicSlider 4; call Page_Setting ChangePushNotify 1; show; "
            + "set Page_Setting.ToggeList#1 on; set Page_Setting.tikuId abc; "
            + "set Page_Setting.attachInput 99; set Page_Setting.moneyInput x; call Page_Setting ButtonClick; show; "
            + "call Page_WorkEvent OpenSetting; set Page_Setting.tikuId 105; call Page_Setting ButtonClick; call Page_WorkEvent OpenSetting; "
            + "set Page_Setting.tikuId 7; set Page_Setting.attachInput 2; set Page_Setting.moneyInput 300; call Page_Setting ButtonClick; wait 2; show; "
            + "call Page_WorkEvent Continue; wait 3; show", prefs);
        // The first show follows slider 0 for sound, slider 4 for music and ChangePushNotify 1.
        foreach (string icon in new[] { "SoundOff: [sound_off]", "MusicOn: [music_on]", "PushNotifyOff: [notify_off]" })
            Assert.Contains(icon, Out(screen, "show"));
        // A level toggle for each work level that has events, and no more.
        int workLevels = Table.Rows("EventContent").Select(r => (int)r["PlayerLevel"]).Where(l => l > 2).Distinct().Count();
        Assert.Equal(workLevels, Regex.Matches(Out(screen, "show"), ": toggle ").Count);
        // Rung 2 is level 4 with the second job; the bad input changed nothing and the page closed.
        string rung = Out(screen, "show", 2), work = Out(screen, "show", 3);
        // The rung screen shows job row 1 and money 0, with the page closed.
        Assert.Contains("TextJob: " + Table.Row("JobType", 1)["Name"], rung);
        Assert.Contains("MoneyText: 0", rung);
        Assert.DoesNotContain("Page_Settings", rung);
        // Event 105 is on level 3: the jump goes back there; event 7, a job-hunt one, is skipped and the money
        // typed with it is added; the side event raises one row on the twice-opened page.
        Assert.Contains("TextJob: " + Table.Row("JobType", 0)["Name"], work);
        Assert.Contains("MoneyText: 300", work);
        Assert.Single(Regex.Matches(work, "ListAttachEvent#"));
        Assert.Contains("Info: " + Table.Row("AttachEvents", 1)["Title"], work);
        // The log line confirms the jump was to event 105.
        Assert.Contains("EventContentID=105", File.ReadAllText(prefs + ".log"));

        // A fresh run on the same save shows the slider values kept from the first run.
        string reopened = PlayerRun.Run("call Page_WorkEvent OpenSetting; show", prefs);
        Assert.Contains("SoundSlider: slider 0\n  SoundOff: [sound_off]", Out(reopened, "show"));
        Assert.Contains("MusicSlider: slider 4", Out(reopened, "show"));
    }

    [Fact]
    public void MusicPlaysFromTheStartTapsPlayEffectsAndAnAdPausesBoth()
    {
        string screen = Hunt.Value.Screen;
        // Block 0, the start screen, already has the background loop playing.
        Assert.Contains("♪ audioPlayer: bpm (loop)", Out(screen, ""));
        Assert.Contains("♪ soundPlayer: click", Out(screen, "call Page_CreateCharacter NextAvatar"));
        // Only the second ViewAD block is checked for the paused music.
        Assert.Contains("♪ audioPlayer: paused", Out(screen, "call Page_ChatInterview ViewAD", 2));
        // The effect asked for during the second video is not played; the next one is.
        Assert.Equal("call SoundManager PlayEx_loop breath\n♪ audioPlayer: resumed bpm", Out(screen, "call SoundManager"));
        Assert.Contains("♪ SoundFxPlayer: breath (loop)", Out(screen, "call SoundManager", 2));
        // Stop hands the looping player back to the pool: no active one is left to stop.
        Assert.Contains("Error: no active SoundFxPlayProxy (0 active)", Out(screen, "call SoundFxPlayProxy Stop", 2));
    }

    [Fact]
    public void RewardedVideoReplaysTheChatClosesTheMaskAndLoadsTheNextAd()
    {
        // during is the first show, right after the first ViewAD; after is the show taken 2
        // seconds later.
        string during = Out(Hunt.Value.Screen, "show"), after = Out(Hunt.Value.Screen, "show", 2);
        Assert.Contains("mask: 广告播放中…", during);
        Assert.Contains("ChooseOption 0:", during);
        Assert.DoesNotContain("广告播放中", after);
        Assert.DoesNotContain("ChooseOption", after);
        Assert.Contains("sayWhat: ", after);
        // SDK event names are joined in log order, so the substring below checks both membership
        // and order for one video.
        string events = string.Join(" ", Regex.Matches(Hunt.Value.Log, @"\[SDK event\] (\S+)").Select(m => m.Groups[1].Value));
        Assert.Contains("ViewVideo OnAD_SHOWED OnAD_REWARD OnAD_PLAYSUCCESS Ads_InterviewADTryAgain OnAD_COMPLETE OnAD_CLOSED OnAD_DOWNLOADED", events);
    }

    [Fact]
    public void StoppedMidHuntAndMidCareerResumesOnTheSamePageWeekStatsOffersAndRivals()
    {
        string hunt = Hunt.Value.Screen, prefs = Hunt.Value.Prefs;
        // The first Info line with offer text in the hunt transcript is the one the resumed run
        // must show again.
        string offer = Regex.Match(hunt, "Info: .*录用通知.*").Value;
        string career = PlayerRun.Run("show; call ListEventOption#1 ButtonClick; wait 1; call Page_ReceiveOffer ButtonClick; wait 5; "
            + "call Page_Recruitment Continue; wait 5; call Page_Recruitment Continue; wait 5; call Page_ChatInterview ChooseOption 0; wait 5; "
            + "call Page_ChatInterview ButtonClick; wait 5; call Page_Recruitment Continue; wait 5; call Page_ChatEvent ChooseOption 0; wait 5; show", prefs);
        // The resumed run opens on the recruitment page with the hunt's last date and the same
        // offer line.
        Assert.Contains("== Page_Recruitment ==", Out(career, "show"));
        Assert.Equal(Date(hunt), Date(Out(career, "show")));
        Assert.Contains(offer, Out(career, "show"));
        // Assert.Contains passes on an empty string, so this guards that the offer line was
        // actually found.
        Assert.NotEmpty(offer);

        // The save is read between the two runs, so its stats and rivals are the ones the ranking
        // screen loads.
        JObject save = PlayerRun.Saved(prefs);
        string again = PlayerRun.Run("show; call Page_WorkEvent ButtonRanking; wait 2; show", prefs);
        Assert.Contains("== Page_WorkEvent ==", Out(again, "show"));
        Assert.Equal(Date(Out(career, "show", 2)), Date(Out(again, "show")));
        // GAME_DicProperty is stored as a JSON string holding parallel keys and values arrays.
        JToken stats = JObject.Parse((string)save["GAME_DicProperty"]);
        // Only values whose key is 5 or less count; for example, keys [1, 6] with values [3, 4]
        // give 3.
        int points = stats["keys"].Zip(stats["values"], (k, v) => (int)k <= 5 ? (int)v : 0).Sum();
        Assert.True(points > 0);
        // The ranking row for the player shows that sum as points.
        Assert.Matches("我</color>\\s+TextPoint: <color=#F8D5A9>" + points + "<", Out(again, "show", 2));
        // Every rival name in the saved competitor list must be on the ranking screen.
        foreach (JToken rival in JObject.Parse((string)save["GAME_ListCompetitors"])["target"])
            Assert.Contains("TextName: " + rival["Name"], Out(again, "show", 2));
    }

    [Fact]
    public void TrackedEventsReachTheSdkLogAndAGameErrorReachesTheCrashHandler()
    {
        string prefs = PlayerRun.NewPrefs();
        // Switching to a page name the player cannot open raises the game error that the crash
        // handler logs.
        PlayerRun.Run("call Page_CreateCharacter Continue; call UIManager SwitchPage Page_Missing", prefs);
        string log = File.ReadAllText(prefs + ".log");
        Assert.Contains("[SDK event] UserCreateCharacter {\"PlayerName\":\"王蓝莓\"", log);
        Assert.Contains("[SDK event] Register", log);
        // The handler writes "Log: Exception:<" with the message and its log type in brackets.
        Assert.Matches(@"Log: Exception:<\w+Exception: .*\(Exception\)>", log);

        // A level-up on a work page opened three times is logged once.
        File.WriteAllText(prefs, "{\"GAME_LEVELPROGRESS\": 1, \"GAME_Level\": 3, \"GAME_CompanyId\": 1}");
        // The work page is opened by two switches and a settings tap, then toggle 1 is switched
        // on.
        PlayerRun.Run("call UIManager SwitchPage Page_WorkEvent; call UIManager SwitchPage Page_WorkEvent; call Page_WorkEvent OpenSetting; "
            + "set Page_Setting.ToggeList#1 on", prefs);
        log = File.ReadAllText(prefs + ".log");
        // Each opening is logged, but the level-up only once.
        Assert.Equal(3, Regex.Matches(log, @"\[SDK event\] PageWorkEventOpen").Count);
        Assert.Single(Regex.Matches(log, @"\[SDK event\] LevelUp4"));
    }
}

/// <summary>The rules under those jobs and the helpers (job 26), on the game's classes in this process.</summary>
[Collection("game state")]
public class SettingsAndServicesRulesTests
{
    /// <summary>
    /// Every root object is destroyed so components from an earlier test cannot react to this one.
    /// The prefs and the log move to a new temp path that the test can read back, and a bare
    /// "Global" object is returned for components to be added to.
    /// </summary>
    internal static GameObject Fresh()
    {
        foreach (GameObject root in EngineLoop.Roots())
            UnityEngine.Object.DestroyImmediate(root);
        PlayerPrefs.FilePath = PlayerRun.NewPrefs();
        UnityEngine.Debug.LogFile = PlayerPrefs.FilePath + ".log";
        return new GameObject("Global");
    }

    /// <summary>
    /// Both event dictionaries are cleared so that GameData.Init fills them from empty; the offer
    /// test calls this twice to act as a restart.
    /// </summary>
    static void InitData()
    {
        GameData.DicEventContent.Clear();
        GameData.DicEventContentAttach.Clear();
        GameData.Init();
    }

    [Fact]
    public void OffersKeepTheirDeadlineAcrossARestartAndDropOnlyAfterIt()
    {
        // The offer calls run with a NotificationManager on the fresh Global object.
        Fresh().AddComponent<NotificationManager>();
        // Only the tables GameData.Init and the offer read (a second GameTableManager.Init in one process throws).
        TEventContent.Instance.Initialize(GameTableManager.Instance.GetJson("Json/EventContent"));
        TAttachEvents.Instance.Initialize(GameTableManager.Instance.GetJson("Json/AttachEvents"));
        TEventContentOption.Instance.Initialize(GameTableManager.Instance.GetJson("Json/EventContentOption"));
        InitData();
        GameData.ListOffers = new List<EventContentOptionInfo>();
        GameData.GameCalendar = new DateTime(2026, 9, 29);
        // Option 4 gets a deadline 30 days after the calendar date.
        EventContentOptionInfo offer = TEventContentOption.Instance.DicCache[4].Clone();
        offer.DeadLine = new DateTime(2026, 10, 29);
        GameData.AddOffer(offer);

        // Init and ClearDeadOffer run again with the calendar before the deadline, so the offer
        // stays with the same deadline.
        InitData();
        GameData.ClearDeadOffer();
        Assert.Equal(offer.DeadLine, Assert.Single(GameData.ListOffers).DeadLine);
        // One day past the deadline, the offer is dropped.
        GameData.GameCalendar = new DateTime(2026, 10, 30);
        GameData.ClearDeadOffer();
        Assert.Empty(GameData.ListOffers);
    }

    [Fact]
    public void FailedVideoRunsTheFailureCallbackClosesTheMaskResumesMusicAndGameAndLoadsAgain()
    {
        Fresh();
        // The Global prefab brings the ad and sound managers; the finally block destroys it.
        GameObject global = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Global"));
        try
        {
            var ads = global.GetComponent<ADVideoManager>();
            AudioSource music = global.GetComponent<SoundManager>().audioPlayer;
            GameData.IsMusic = true;
            global.GetComponent<SoundManager>().DoPlayBgMusic();
            ads.Init();
            bool won = false, lost = false;
            // Asked for before the first ad has loaded: it fails at once and the game goes on.
            ads.ViewVideo(() => won = true, () => lost = true, "test");
            // The first request fails at once: only the failure callback runs, time runs at normal
            // speed, the mask stays hidden and music keeps playing.
            Assert.Equal((false, true, 1f), (won, lost, Time.timeScale));
            Assert.Equal((false, true), (UIManager.Instance.Panel_mask_Trans.gameObject.activeSelf, music.isPlaying));
            // The 1.5 seconds of engine time come before the second request, which is set to fail.
            EngineLoop.Run(1.5f);
            lost = false;
            // FailNextVideo is static, so the finally block clears it for later tests.
            LGSDKAd.FailNextVideo = true;
            ads.ViewVideo(() => won = true, () => lost = true, "test");
            // While the video is up, the mask shows and the music stops.
            Assert.Equal((true, false), (UIManager.Instance.Panel_mask_Trans.gameObject.activeSelf, music.isPlaying));
            EngineLoop.Run(1.5f);

            // After the failure, the state matches the first request again and the failure is
            // logged.
            Assert.Equal((false, true, 1f), (won, lost, Time.timeScale));
            Assert.Equal((false, true), (UIManager.Instance.Panel_mask_Trans.gameObject.activeSelf, music.isPlaying));
            Assert.Contains("[SDK event] OnAD_PLAYFAILED", File.ReadAllText(UnityEngine.Debug.LogFile));
            EngineLoop.Run(1.5f);
            // Another 1.5 seconds later, an ad is ready.
            Assert.True(ads.IsReady());
        }
        finally
        {
            LGSDKAd.FailNextVideo = false;
            Time.timeScale = 1;
            UnityEngine.Object.DestroyImmediate(global);
        }
    }

    [Fact]
    public void CrashHandlerDropsOnlyARepeatedErrorAndStopsWhenDestroyed()
    {
        GameObject go = Fresh();
        go.AddComponent<ExceptionHandler>();
        // The same error logged twice is handled once; the same exception logged twice is handled
        // both times.
        for (int i = 0; i < 2; i++)
            UnityEngine.Debug.LogError("表格缺行");
        for (int i = 0; i < 2; i++)
            UnityEngine.Debug.LogException(new InvalidOperationException("坏了"));
        // Once the handler's object is destroyed, a later error is not handled.
        UnityEngine.Object.DestroyImmediate(go);
        UnityEngine.Debug.LogError("之后");

        List<string> handled = File.ReadAllLines(UnityEngine.Debug.LogFile).Where(l => l.StartsWith("Log: Exception:<")).ToList();
        Assert.Single(handled, l => l.Contains("表格缺行(Error)"));
        Assert.Equal(2, handled.Count(l => l.Contains("坏了(Exception)")));
        Assert.DoesNotContain(handled, l => l.Contains("之后"));
    }

    [Fact]
    public void HelpersGiveTimeStringsLimitsScreenChecksAddressLabelAndScale()
    {
        GameObject go = Fresh();
        // 3725 s is 1 h 2 min 5 s; 360000 s gives 100 hours, which are not wrapped to two digits.
        Assert.Equal("01:02:05 100:00:00", GameGlobal.GetTimeString(3725) + " " + GameGlobal.GetTimeString(360000));
        // GetTimeString_ gives plain text for 4, red for 3 and cyan for 0.
        Assert.Equal("00:00:04 <color=#ff0000ff>3</color> <color=#00ffffff>0</color>",
            string.Join(" ", new[] { 4, 3, 0 }.Select(t => GameGlobal.GetTimeString_(t))));
        // The pairs given to GetWeaponLimit: 3000→3, 6000→7, 9999→10, 10000→12, 13000→14.
        Assert.Equal(new[] { 3, 7, 10, 12, 14 }, new[] { 3000, 6000, 9999, 10000, 13000 }.Select(GameGlobal.GetWeaponLimit));
        // The IPv4 address returned must be one of this machine's unicast addresses.
        string ip = GameGlobal.GetIPAddress(ADDRESSFAM.IPv4);
        Assert.Equal(AddressFamily.InterNetwork, IPAddress.Parse(ip).AddressFamily);
        Assert.Contains(ip, NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address.ToString()));

        // The Text component is where VersionUtils writes the version checked after the scale
        // steps.
        var version = go.AddComponent<Text>();
        go.AddComponent<VersionUtils>();
        go.AddComponent<ScaleScript>();
        try
        {
            (Screen.width, Screen.height) = (1125, 2436);
            // 1125×2436 counts as iPhone X and not as a pad; after one step the scale stays 1.
            Assert.Equal((true, false), (GameGlobal.IsiPhoneX(), GameGlobal.IsPad()));
            EngineLoop.Step();
            Assert.Equal(1f, go.transform.localScale.x);
            (Screen.width, Screen.height) = (1536, 2048);
            Assert.Equal((false, true), (GameGlobal.IsiPhoneX(), GameGlobal.IsPad()));
            EngineLoop.Step();
            // At 1536×2048 the scale is (0.5/0.75)^1.3, about 0.5903, compared to 4 decimal
            // places.
            Assert.Equal(Math.Pow(0.5 / 0.75, 1.3), go.transform.localScale.x, 4);
        }
        finally
        {
            (Screen.width, Screen.height) = (1080, 1920);
        }
        Assert.Equal("ver_" + Application.version, version.text);

        // Past 36 minutes of play the time part of a unique ID no longer fits 32 bits.
        EngineLoop.Step(2200f);
        // Time.time is at least 2200 s, which gives at least 2,200,000,000 µs, hex 83215600; the
        // fourth dash-separated field must be that Int64 in hex.
        Assert.Equal(Convert.ToInt64(Time.time * 1000000).ToString("X"), GameGlobal.GetUniqueID().Split('-')[3]);
    }
}
