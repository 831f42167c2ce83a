/*
 * Plays the job hunt through PlayerRun, using scripts built from the command constants, and checks
 * the screen each show leaves plus the save read back afterwards. Pass, Fail and NoOffer are long
 * runs that several tests read. As static Lazy values, each runs once on first use and later tests
 * get the same arrays. Screens are indexed by how many shows come before them, so adding a show to
 * a script shifts every later index any test reads from it. JobHuntRulesTests instead drives one
 * widget in this process under the engine loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The job hunt from a new character to the first day at work (jobs 3 to 9), played from
/// the player with seed 3. Runs that several tests read are made once.</summary>
public class JobHuntTests
{
    const string Create = "call Page_CreateCharacter Continue; wait 5; ";
    const string Next = "call Page_Recruitment Continue; wait 5; ";
    const string Resume = "call ListEventOption#1 ButtonClick; wait 1; call Page_SubmitResume ButtonClick; wait 1; ";
    const string Interview = "call ListEventOption#1 ButtonClick; wait 8; call Page_ChatInterview ChooseOption 0; wait 8; call Page_ChatInterview ButtonClick; wait 1; ";
    /// <summary>
    /// Runs up to the offer: résumé sent, first-round interview, then final interview, with two
    /// weeks between each step. It ends on the week the offer row appears.
    /// </summary>
    const string ToOffer = Create + Next + Resume + Next + Next + Interview + Next + Next + Interview + Next + Next;
    /// <summary>
    /// Opens the offer, confirms acceptance through the alert and waits six seconds.
    /// </summary>
    const string Accept = "call ListEventOption#1 ButtonClick; wait 2; call Page_ReceiveOffer ShowAlert; wait 1; call Page_ReceiveOffer ConfirmAlertNode; wait 6; ";
    const string Career = "call Page_Recruitment Continue; wait 8; ";
    /// <summary>
    /// Continues up to the first-day chat: the offer accepted, one more week, then Career's
    /// continue.
    /// </summary>
    const string ToCareerChat = ToOffer + Accept + Next + Career;
    /// <summary>
    /// Continue with a one-second wait and a show, to catch the alert raised by a week with an
    /// unused invitation before it moves on.
    /// </summary>
    const string Alert = "call Page_Recruitment Continue; wait 1; show; ";

    /// <summary>Résumé, both interviews, the offer accepted, graduation, the first day passed and the
    /// first work chat played.</summary>
    static readonly Lazy<(string[], JObject)> Pass = new(() => Run(Create + Next + "call ListEventOption#1 ButtonClick; wait 1; show; "
        + "call Page_SubmitResume ButtonClick; wait 1; show; " + Next + "show; "
        + Next + "call ListEventOption#1 ButtonClick; wait 8; show; call Page_ChatInterview ChooseOption 0; wait 6; show; "
        + "call Page_ChatInterview ButtonClick; wait 1; show; " + Next + Next + Interview + Next + Next
        + "call ListEventOption#1 ButtonClick; wait 2; show; call Page_ReceiveOffer ShowAlert; wait 1; call Page_ReceiveOffer ConfirmAlertNode; wait 1; show; "
        + "wait 5; show; " + Next + "show; " + Career + "show; call Page_ChatInterview ChooseOption 0; wait 8; show; "
        + "call Page_ChatInterview ButtonClick; wait 5; show; " + Career + "show; call Page_ChatEvent ChooseOption 0; wait 10"));

    /// <summary>The first day failed, then a new hunt with an invitation left open.</summary>
    static readonly Lazy<(string[], JObject)> Fail = new(() => Run(ToCareerChat + "call Page_ChatInterview ChooseOption 1; wait 8; show; "
        + "call Page_ChatInterview ButtonClick; wait 5; show; " + Next + "show; " + Next + Resume + Next + Next + Alert));

    /// <summary>300 days with an offer left open and no company, Replay, and the new hunt up to the first day passed.</summary>
    static readonly Lazy<(string[], JObject)> NoOffer = new(() => Run(string.Concat(Enumerable.Repeat("call Page_Recruitment Continue; wait 4; ", 44))
        + "show; call Page_NoOfferGameOver Replay; wait 2; show; " + Create + "show; " + Next + "show; " + ToOffer.Substring(Create.Length + Next.Length) + Accept + "show; "
        + Next + Career + "call Page_ChatInterview ChooseOption 0; wait 8; call Page_ChatInterview ButtonClick; wait 5; show", SaveWithOffers(11)));

    /// <summary>
    /// Returns the screens and the save as read after the run. A null prefs gets a fresh file, and
    /// the 3 passed to PlayerRun.Run is the seed named in the class summary.
    /// </summary>
    static (string[], JObject) Run(string commands, string prefs = null)
    {
        prefs = prefs ?? PlayerRun.NewPrefs();
        string screen = PlayerRun.Run(commands, prefs, 3);
        return (PlayerRun.Shows(screen), PlayerRun.Saved(prefs));
    }

    /// <summary>A save on the first hunt week holding an offer, open until 2099, from each company.</summary>
    static string SaveWithOffers(params int[] companies)
    {
        string prefs = PlayerRun.NewPrefs();
        // Each offer is a recruitment row: {0} takes the company name, VarValue holds the company
        // id, and a deadline in 2099 keeps it open through any run.
        var offers = new JArray(companies.Select(c => new JObject { ["ID"] = 4, ["OptionString"] = "{0}给你发来了录用通知", ["ButtonString"] = "查看",
            ["VarPropertyType"] = 9, ["VarValue"] = c, ["ButtonType"] = 4, ["ButtonEventID"] = 2, ["DeadLine"] = "2099-01-01" }));
        // The offer list goes in as a JSON string, not a nested array, beside the progress keys
        // for the first hunt week.
        File.WriteAllText(prefs, new JObject { ["GAME_LEVELPROGRESS"] = 1, ["GAME_EventContentOptionProgress"] = 1, ["GAME_listOffers"] = offers.ToString() }.ToString());
        return prefs;
    }

    static readonly string College = (string)Table.ById("College", 1)["Name"];
    /// <summary>
    /// The first week's opening line with the college name filled in, as the page prints it after
    /// Info:.
    /// </summary>
    static readonly string FirstLine = "Info: " + string.Format((string)Table.ById("PureContentOption", 1)["OptionString"], College);

    [Fact]
    public void Job3_WeekPageShowsStoryLinesThenOpeningsAndAsksBeforeDroppingAnInvitation()
    {
        // Screens: 0 is after creation, 1 the first week, 2 the alert, 3 after closing it and 4
        // after continuing and confirming the drop.
        string[] shows = Run(Create + "show; " + Next + "show; " + Resume + Next + Next + Alert
            + "call Page_Recruitment CloseAlertNode; wait 1; show; call Page_Recruitment Continue; wait 1; call Page_Recruitment ConfirmAlertNode; wait 5; show").Item1;

        Assert.Contains("PlayerName: 王蓝莓\n  TextCollege: " + College + "\n  TextMajor: " + Table.ById("Speciality", 1)["Name"] + "\n  TextAge: 22", shows[0]);
        Assert.Contains(FirstLine, shows[0]);
        // Collects the company of each opening row that carries a send button; there must be 3 to
        // 5 such rows, with no company twice.
        var companies = Regex.Matches(shows[1], @"Info: (\S+)正在招聘应届生\n    ButtonName: 投简历").Select(m => m.Groups[1].Value).ToList();
        Assert.InRange(companies.Count, 3, 5);
        Assert.Equal(companies.Count, companies.Distinct().Count());
        Assert.Contains("TextDay: 08", shows[1]);

        Assert.Contains("TextAlert: 你本周获得了<color=red>1</color>个面试邀请的机会，要放弃吗？", shows[2]);
        // While the alert is up, the week offers no Continue.
        Assert.DoesNotContain("Continue: 继续", shows[2]);
        // Closing the alert keeps the week (day 15). Confirming drops the invitation and moves on
        // a week (day 22), with no interview button left.
        Assert.DoesNotContain("TextAlert", shows[3]);
        Assert.Contains("TextDay: 15", shows[3]);
        Assert.Contains("TextDay: 22", shows[4]);
        Assert.DoesNotContain("去面试", shows[4]);
    }

    [Fact]
    public void Job4_ResumePageShowsTheOpeningAndSendingCountsIt()
    {
        // Pass screens 0 to 2 are the résumé page, the page after sending and the next week's
        // summary.
        string[] shows = Pass.Value.Item1;

        // The company is looked up by the name on the résumé page, so these checks hold for
        // whichever opening seed 3 puts first.
        JToken company = Table.Row("Company", "Name", Regex.Match(shows[0], @"textCompany: (\S+)").Groups[1].Value);
        JToken job = Table.ById("JobType", (int)company["JobID"]);
        Assert.Contains("ListEventOption#1\n    Icon: [" + company["Icon"] + "]\n    Info: " + company["Name"] + "正在招聘应届生", shows[0]);
        Assert.Contains("textProfession: " + Table.ById("ProfessionalType", (int)company["ProfessionalType"])["Name"] + "\n  textJobType: " + job["Name"]
            + "\n  textSalary: " + job["SalaryStart"] + "-" + job["SalaryTop"] + "\n  textJobDesc: " + job["Description"], shows[0]);
        // The matching-major label must show exactly when speciality 1's job type equals the
        // company's job.
        Assert.Equal((int)Table.ById("Speciality", 1)["JobTypeID"] == (int)company["JobID"], shows[0].Contains("IsSelfProfession: 专业对口"));
        Assert.Contains(company["Name"] + "正在招聘应届生\n    ButtonObj: (button off)\n    ButtonName: 已投", shows[1]);
        Assert.Contains("Info: 上周投递了1份简历", shows[2]);
    }

    [Fact]
    public void Job5_SummariesBringInvitationsAndAnOfferThatDropsAfterItsDeadline()
    {
        (string[] shows, JObject save) = Run(Create + Next + Resume + Next + "show; " + Next + "show; " + Interview + Next + "show; " + Next + "show; "
            + Interview + Next + "show; " + Next + "show; " + Next + Next + Next + Next + "show; " + Next + Next + "show");

        // Screens: 0 and 1 are the weeks after sending, 2 and 3 after the first interview, 4 and 5
        // after the final one, 6 four weeks on and 7 two weeks after that. The invited company is
        // read from screen 1.
        string name = Regex.Match(shows[1], @"Info: (\S+)邀请你参加首轮面试\n    ButtonName: 去面试").Groups[1].Value;
        Assert.NotEmpty(name);
        Assert.Contains("上周投递了1份简历", shows[0]);
        Assert.Contains("上周参加1次首轮面试\n  List_PureWordsItem#2\n    Info: 自我感觉给" + name + "公司", shows[2]);
        Assert.Contains(name + "邀请你参加终面\n    ButtonName: 去面试", shows[3]);
        Assert.Contains("上周参加1次最终面试\n  List_PureWordsItem#2\n    Info: " + name + "公司面试官对你青睐有加", shows[4]);
        // Start plus 21 days, then a month, then 7 days, in that order. From 10 January that gives
        // 31 January, 28 February in a common year, then 7 March; adding the month first would
        // give 10 March.
        string deadline = PlayerRun.Date(save, "GAME_startGameDate").AddDays(21).AddMonths(1).AddDays(7).ToString("yyyy年MM月dd日");
        Assert.Contains("[hired]\n    Info: " + name + "给你发来了录用通知,截止日期<color=#8E2A28>" + deadline + "</color>\n    ButtonName: 查看", shows[5]);
        Assert.Contains("录用通知", shows[6]);
        // The offer is still listed four weeks on and gone two weeks later, past its deadline.
        Assert.DoesNotContain("录用通知", shows[7]);
    }

    [Fact]
    public void Job6_InterviewChatTalksAsksAndMarksTheRowPassed()
    {
        // Pass screens 3 to 5 are the interview open, the interview answered and the hunt page
        // after closing it.
        string[] shows = Pass.Value.Item1;

        JToken ev = Table.ById("EventContent", 1);
        JToken hr = Table.ById("Role", 2);
        Assert.Contains("== Page_Chat_Interview (popup) ==\n  title: " + ev["Title"] + "\n  aim: " + ev["Aim"] + "\n  Chat_Pangbai#1\n    sayWhat: " + ev["Content"]
            + "\n  Chat_Message#1\n    head: [" + hr["HeadImgName"] + "]\n    who: " + hr["Name"], shows[3]);
        Assert.Matches(@"ChooseOption 0: \S+\n  ChooseOption 1: \S+", shows[3]);
        // (.|\n)* lets the match run across lines.
        Assert.Matches(@"Chat_Me#1(.|\n)*SuccessTitle: 面  试  通  过(.|\n)*caidai", shows[4]);
        Assert.DoesNotContain("Page_Chat_Interview", shows[5]);
        Assert.Contains("邀请你参加首轮面试\n    ButtonObj: (button off)\n    ButtonName: 已通过", shows[5]);

        // The poor reply scores nothing: the interview fails and brings no second round.
        string[] failed = Run(Create + Next + Resume + Next + Next + "call ListEventOption#1 ButtonClick; wait 8; call Page_ChatInterview ChooseOption 1; wait 6; show; "
            + "call Page_ChatInterview ButtonClick; wait 1; " + Next + "show").Item1;
        // Screen 0 is the first interview answered with option 1; screen 1 is the next week's
        // summary.
        Assert.Contains("FailedTitle: 失  败", failed[0]);
        Assert.Contains("邀请你参加首轮面试\n    ButtonObj: (button off)\n    ButtonName: 未通过", failed[0]);
        Assert.Matches(@"上周参加1次首轮面试\n.*\n    Info: 没有得到\S+公司面试官的通知", failed[1]);

        // A final round failed on the poor reply, retaken through the page's ViewAD and passed, stands once: one offer.
        (string[] retaken, JObject save) = Run(Create + Next + Resume + Next + Next + Interview + Next + Next + "call ListEventOption#1 ButtonClick; wait 8; "
            + "call Page_ChatInterview ChooseOption 1; wait 8; show; call Page_ChatInterview ViewAD; wait 10; call Page_ChatInterview ChooseOption 0; wait 8; show; "
            + "call Page_ChatInterview ButtonClick; wait 1; " + Next + Next);
        // Screen 0 is the final round failed; screen 1 is the same chat passed after ViewAD
        // restarted it. The offer list then holds one entry.
        Assert.Contains("FailedTitle: 失  败", retaken[0]);
        Assert.Contains("SuccessTitle: 面  试  通  过", retaken[1]);
        Assert.Single(JArray.Parse((string)save["GAME_listOffers"]));
    }

    [Fact]
    public void Job7_AcceptingAnOfferSavesTheJobAndGraduatesRejectingMarksTheRow()
    {
        (string[] shows, JObject save) = Pass.Value;
        // The offer page is Pass screen 6. Its company is found by name, so the salary bounds
        // below use that company's rows.
        JToken company = Table.Row("Company", "Name", Regex.Match(shows[6], @"textCompany: (\S+)的录取通知书").Groups[1].Value);
        JToken job = Table.ById("JobType", (int)company["JobID"]);
        Assert.Contains("textJobType: " + job["Name"] + "\n  textBoss: " + Table.ById("JobType", (int)job["BossID"])["Name"], shows[6]);
        int salary = int.Parse(Regex.Match(shows[6], @"textSalary: (\d+)/月").Groups[1].Value);
        // Buff is the company's salary buff, plus 0.5 when speciality 1 matches the company's job.
        double buff = (double)company["SalaryBuff"] + ((int)Table.ById("Speciality", 1)["JobTypeID"] == (int)company["JobID"] ? 0.5 : 0), start = (int)job["SalaryStart"];
        Assert.Equal(0, salary % 1000);
        // Salary must lie from start × (college min + buff) less 1000 up to start × (college max +
        // buff). For example, SalaryStart 6000, buff 0.1, min 1.0 and max 1.2 allow 5600 to 7800,
        // in steps of 1000.
        Assert.InRange(salary, start * ((double)Table.ById("College", 1)["SalaryBuffMin"] + buff) - 1000, start * ((double)Table.ById("College", 1)["SalaryBuffMax"] + buff));
        // Screen 8 is five seconds after acceptance, 9 the next week and 10 the first-day chat
        // open.
        Assert.Contains("Info: 确定了录用通知", shows[8]);
        Assert.Contains("MoneyText: 5000", shows[9]);
        Assert.Contains("Info: " + Table.ById("PureContentOption", 7)["OptionString"], shows[9]);
        Assert.Contains("Info: " + string.Format((string)Table.ById("PureContentOption", 10)["OptionString"], company["Name"]), shows[9]);
        Assert.Contains("TextMonth: 06", shows[10]);
        Assert.Equal((int)company["ID"], (int)save["GAME_CompanyId"]);
        Assert.Equal((int)company["JobID"], (int)save["GAME_JobId"]);
        Assert.Equal(salary, (int)save["GAME_Salary"]);
        // The competitor list saved with the job holds 7 to 10 names, counted by their Name keys.
        Assert.InRange(Regex.Matches((string)save["GAME_ListCompetitors"], "\"Name\"").Count, 7, 10);

        // Two offers viewed in turn, then the first again: accepting it saves its own salary.
        string prefs = SaveWithOffers(7, 5);
        // Screens 0 and 1 show offers 1 and 2. Offer 1 is then opened again and accepted through
        // ButtonClick.
        string[] viewed = PlayerRun.Shows(PlayerRun.Run("wait 3; call ListEventOption#1 ButtonClick; wait 2; show; call Page_ReceiveOffer Close; wait 1; "
            + "call ListEventOption#2 ButtonClick; wait 2; show; call Page_ReceiveOffer Close; wait 1; call ListEventOption#1 ButtonClick; wait 2; "
            + "call Page_ReceiveOffer ButtonClick; wait 4", prefs));
        string first = Regex.Match(viewed[0], @"textSalary: (\d+)/月").Groups[1].Value;
        Assert.DoesNotContain("textSalary: " + first + "/月", viewed[1]);
        // The saved salary equals offer 1's, so viewing offer 2 in between leaves its figure out
        // of the acceptance.
        Assert.Equal(first, (string)PlayerRun.Saved(prefs)["GAME_Salary"]);

        (string[] rejected, JObject after) = Run(ToOffer + "call ListEventOption#1 ButtonClick; wait 2; call Page_ReceiveOffer ShowAlert; wait 1; "
            + "call Page_ReceiveOffer CloseAlertNode; wait 1; show; call Page_ReceiveOffer RejectOffer; wait 1; show; " + Next + "show");
        // Screens: 0 is after closing the confirm alert, 1 after rejecting and 2 the next week; no
        // company is saved.
        Assert.DoesNotContain("AlertText", rejected[0]);
        Assert.DoesNotContain("Page_ReceiveOffer", rejected[1]);
        Assert.Contains("ButtonObj: (button off)\n    ButtonName: 已拒绝", rejected[1]);
        Assert.DoesNotContain("录用通知", rejected[2]);
        Assert.DoesNotContain("录用通知", (string)after["GAME_listOffers"]);
        Assert.Null(after["GAME_CompanyId"]);
    }

    [Fact]
    public void Job8_FirstDayPassedStartsWorkFailedGoesBackToSeptember()
    {
        (string[] shows, JObject save) = Pass.Value;
        JToken ev = Table.ById("EventContent", 5);
        // Pass screens 10 to 13 are the first-day chat open, the chat passed, the chat closed to
        // the entry line, and the first level-3 work chat.
        Assert.Contains("== Page_Chat_Interview (popup) ==\n  title: " + ev["Title"], shows[10]);
        Assert.Contains("SuccessTitle: 入  职  成  功\n  SuccessText: " + ev["GoodSummary"], shows[11]);
        Assert.Contains("Info: 顺利入职了，接下来要好好努力，通过试用期", shows[12]);
        Assert.Contains("== Page_Chat_Event (popup) ==\n  title: " + Table.Row("EventContent", "PlayerLevel", 3)["Title"], shows[13]);
        Assert.Equal(3, (int)save["GAME_Level"]);
        DateTime start = PlayerRun.Date(save, "GAME_StartCareerDate");
        // Work starts on 1 July, and the first review falls three months later.
        Assert.Equal((7, 1), (start.Month, start.Day));
        Assert.Equal(start.AddMonths(3), PlayerRun.Date(save, "GAME_KpiDate"));

        (string[] failed, JObject after) = Fail.Value;
        Assert.Contains("FailedTitle", failed[0]);
        // Fail screens: 0 is the first day answered with option 1, 1 the page after closing it
        // (back on 1 September with no money) and 2 the next week, showing the hunt's first line
        // again.
        Assert.Contains("TextMonth: 09\n  TextDay: 01\n  MoneyText: 0", failed[1]);
        Assert.Contains("Info: 有点遗憾，第一天就被扫地出门", failed[1]);
        Assert.Contains(FirstLine, failed[2]);
        Assert.Equal(1, (int)after["GAME_Level"]);
        Assert.Equal(0, (int)after["GAME_Money"]);
    }

    [Fact]
    public void Job9_ThreeHundredDaysWithoutACompanyEndAndReplayCreatesANewCharacter()
    {
        // NoOffer screens: 0 is after 44 weekly continues (308 days), 1 after Replay, 2 after
        // creation and 3 the week after.
        string[] shows = NoOffer.Value.Item1;

        Assert.Contains("== Page_NoOfferGameOver ==\n  Title: 毕业了还没有拿到录用通知…\n  Replay: 重新开始", shows[0]);
        Assert.Contains("== Page_CreateCharacter ==", shows[1]);
        Assert.Contains("TextMonth: 09\n  TextDay: 01", shows[2]);
        Assert.Contains(FirstLine, shows[2]);
        // The offer left open in the last game is gone: the new hunt's second week lists openings only.
        Assert.Contains("正在招聘应届生", shows[3]);
        Assert.DoesNotContain("录用通知", shows[3]);
    }

    [Fact]
    public void RecruitmentPageHandlesEachBroadcastOnceAndAlertsAgainInANewHunt()
    {
        // After a Replay the page is opened a second time: an accepted offer is told once, and the
        // passed first day shows the entry lines instead of jumping on to a work chat.
        string[] replayed = NoOffer.Value.Item1;
        // NoOffer screen 4 follows acceptance in the new hunt, and the acceptance line appears
        // there once.
        Assert.Single(Regex.Matches(replayed[4], "确定了录用通知"));
        Assert.Contains("Info: 顺利入职了，接下来要好好努力，通过试用期", replayed[5]);
        Assert.DoesNotContain("Page_Chat_Event", replayed[5]);

        // After a failed first day an invitation left open asks first again.
        Assert.Contains("TextAlert: 你本周获得了<color=red>1</color>个面试邀请的机会", Fail.Value.Item1[3]);

        // The first work chat, opened from the entry lines, moves the level's event index by one.
        Assert.Equal(1, (int)Pass.Value.Item2["GAME_EventContentIndex"]);
    }
}

/// <summary>The rules under the hunt's pages, on the game's classes in this process.</summary>
[Collection("game state")]
public class JobHuntRulesTests
{
    [Fact]
    public void CalendarWidgetEndsEachWalkOnItsDate()
    {
        // One TMP_Text serves as year, month and day, so all three write to the same text.
        GameObject go = SettingsAndServicesRulesTests.Fresh();
        var daily = go.AddComponent<DailyAni>();
        daily.TextYear = daily.TextMonth = daily.TextDay = go.AddComponent<TMP_Text>();
        var week = new DateTime(2026, 9, 8);
        // A page opened again walks to the date it already shows.
        daily.Init(week);
        // Init is called twice with the same date; after two seconds of the engine loop, the
        // widget's date is that date.
        daily.Init(week);
        EngineLoop.Run(2f);
        Assert.Equal(week, daily.date);
        daily.Init(week.AddDays(7));
        EngineLoop.Run(1.05f);
        // After 1.05 seconds walking toward 15 September, the shared text reads 09.
        Assert.Equal("09", daily.TextDay.text);
    }
}
