/*
 * Tests that drive the player process with semicolon-separated scripts through PlayerRun.Run, cut
 * its transcript into "show" blocks with PlayerRun.Shows, and check those blocks against rows from
 * the shipped JSON tables (Table) and against the save file read back with PlayerRun.Saved. Each
 * run gets a new temp prefs path, or a seeded save from LineThree, so runs share no save state.
 * Seeds are passed where drawn names, salaries or events must come out the same each time. Days
 * turns two saved date strings into a whole-day gap.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The screens that no flow opens, run from the player by name (jobs 21 to 25).</summary>
public class ScreensTests
{
    /// <summary>
    /// Parses both keys with the invariant culture and returns to minus from in whole days,
    /// dropping any part day; a key absent from the save gives a null string, which DateTime.Parse
    /// rejects.
    /// </summary>
    static int Days(JObject save, string from, string to)
    {
        return (DateTime.Parse((string)save[to], CultureInfo.InvariantCulture) - DateTime.Parse((string)save[from], CultureInfo.InvariantCulture)).Days;
    }

    /// <summary>
    /// Seed 3 fixes every draw, so shows[0] to shows[3] are the screens after the first focus tap,
    /// the two Page_Main Continue calls, and the second focus tap.
    /// </summary>
    [Fact]
    public void MainPageCountsTheResumeAndAcceptingAnOfferSavesTheJob()
    {
        // An offer row needs a final interview: the chat page with its five arguments gives one
        // (company 2); Page_Main is opened before the chat moves on, as a tap would.
        string prefs = PlayerRun.NewPrefs();
        // The chat page is opened with five arguments and option 0 is chosen so that a final
        // interview with company 2 is on record before the week turns.
        string[] shows = PlayerRun.Shows(PlayerRun.Run("call Page_CreateCharacter Continue; call UIManager SwitchPage Page_Main; call Page_Main Continue; "
            + "call List_Focus#1 ButtonClick; show; call Page_CompanyHireInfo ButtonClick; "
            + "call UIManager SwitchPage Page_Chat 3 7 0 2 none; wait 8; call Page_Chat ChooseOption 0; wait 3; "
            + "call UIManager SwitchPage Page_Main; call Page_Main Continue; show; call Page_Main Continue; show; "
            + "call List_Focus#2 ButtonClick; show; call Page_CompanyOfferInfo ButtonClick", prefs, 3));

        Assert.Contains("== Page_CompanyHireInfo (popup) ==", shows[0]);
        // The pattern requires focus item 1 to carry a one-word Info line straight before item 2,
        // so the applied-to item is still listed while its popup is open.
        Assert.Matches(@"List_Focus#1\n    Info: \S+\n  List_Focus#2", shows[0]);
        // The week summary counts the one resume sent and the one final interview; the focus list
        // is not part of that screen.
        Assert.Contains("上周投递了1份简历", shows[1]);
        Assert.Contains("上周参加1次最终面试", shows[1]);
        Assert.DoesNotContain("List_Focus", shows[1]);
        Assert.Contains("TextAge: 年龄:22", shows[2]);
        // The offer text is built from company 2's table name, so a renamed row still matches.
        Assert.Contains("List_Focus#2\n    Info: " + Table.ById("Company", 2)["Name"] + "给你发来了录用通知", shows[2]);

        JToken company = Table.ById("Company", 2);
        JToken college = Table.ById("College", 1);
        Assert.Contains("textCompany: " + company["Name"], shows[3]);
        // The salary is read from the offer screen as digits and then checked against the tables
        // rather than a fixed number.
        int salary = int.Parse(Regex.Match(shows[3], @"textSalary: (\d+)").Groups[1].Value);
        double start = (int)Table.ById("JobType", (int)company["JobID"])["SalaryStart"];
        // The buff adds 0.5 when the job type of speciality 1 equals the company's job type; for
        // example, a company buff of 0.2 with a match gives 0.7.
        double buff = (double)company["SalaryBuff"] + ((int)Table.ById("Speciality", 1)["JobTypeID"] == (int)company["JobID"] ? 0.5 : 0);
        Assert.Equal(0, salary % 1000);
        // With start 5000, college buffs 1.0 to 1.2 and a buff of 0.5, the range is 5000×1.5−1000
        // = 6500 up to 5000×1.7 = 8500; the 1000 of slack below allows for the multiple-of-1000
        // rounding checked just above.
        Assert.InRange(salary, start * ((double)college["SalaryBuffMin"] + buff) - 1000, start * ((double)college["SalaryBuffMax"] + buff));

        // The save holds the job, company and salary that the accepted offer shows, with money at
        // 5000.
        JObject save = PlayerRun.Saved(prefs);
        Assert.Equal(2, (int)save["GAME_CompanyId"]);
        Assert.Equal((int)company["JobID"], (int)save["GAME_JobId"]);
        Assert.Equal(salary, (int)save["GAME_Salary"]);
        Assert.Equal(5000, (int)save["GAME_Money"]);
        // The calendar stands 21 days after the saved start date once the script has run.
        Assert.Equal(21, Days(save, "GAME_startGameDate", "GAME_GameCalendar"));

        // Four invitations fill a week: the week after lists openings, not the same invitations again.
        string[] full = PlayerRun.Shows(PlayerRun.Run("call Page_CreateCharacter Continue; call UIManager SwitchPage Page_Main; call Page_Main Continue; "
            + string.Concat(Enumerable.Range(1, 4).Select(i => "call List_Focus#" + i + " ButtonClick; call Page_CompanyHireInfo ButtonClick; "))
            + "call Page_Main Continue; call Page_Main Continue; show; call Page_Main Continue; show", null, 4));
        // Seed 4: after four applications, the next week lists exactly four first-round
        // invitations.
        Assert.Equal(4, Regex.Matches(full[0], "邀请你参加首轮面试").Count);
        Assert.DoesNotContain("邀请你参加首轮面试", full[1]);

        // A story line that hands over at once still moves the story on to the openings.
        string[] handOff = PlayerRun.Shows(PlayerRun.Run("call UIManager SwitchPage Page_Main; call Page_Main Continue; show", LineThree()));
        // No seed is passed, so the default 7 is used; the openings text must appear on the first
        // screen after Continue.
        Assert.Contains("正在招聘应届生", handOff[0]);
    }

    /// <summary>A save on the third story line, the one that hands over to the week's openings.</summary>
    static string LineThree()
    {
        // Each call makes its own file, so two runs seeded this way never write to the same save.
        string prefs = PlayerRun.NewPrefs();
        // The player loads this JSON as its starting save, with level progress 1 and pure-content
        // option progress 3.
        File.WriteAllText(prefs, "{\"GAME_LEVELPROGRESS\": 1, \"GAME_PureContentOptionProgress\": 3}");
        return prefs;
    }

    [Fact]
    public void PickRolePageFillsTheDropdownsAndPlaySavesTheChoice()
    {
        string prefs = PlayerRun.NewPrefs();
        // The dropdowns are set by index: college 1 and speciality 2, then Play.
        string[] shows = PlayerRun.Shows(PlayerRun.Run("call UIManager SwitchPage Page_PickRole; show; call Page_PickRole RadomName; "
            + "set Page_PickRole.collegeList 1; set Page_PickRole.specialityList 2; call Page_PickRole Play; show", prefs));

        // The college dropdown starts at index 0 and lists college rows in table order; both
        // captions show the first row of their table.
        Assert.Contains("collegeList: dropdown 0 of [" + Table.Row("College", 0)["Name"] + ", " + Table.Row("College", 1)["Name"], shows[0]);
        Assert.Contains("captionText: " + Table.Row("College", 0)["Name"], shows[0]);
        Assert.Contains("captionText: " + Table.Row("Speciality", 0)["Name"], shows[0]);
        JObject save = PlayerRun.Saved(prefs);
        // The random name must be one of the PlayerName rows.
        Assert.Contains(Table.Rows("PlayerName"), r => (string)r["Name"] == (string)save["GAME_PLAYERNAME"]);
        // Dropdown index n saves the ID of table row n, not n itself.
        Assert.Equal((int)Table.Row("College", 1)["ID"], (int)save["GAME_COLLEGEID"]);
        Assert.Equal((int)Table.Row("Speciality", 2)["ID"], (int)save["GAME_SPECIALITYID"]);
        // Play replaces the pick page with Page_Main, whose text uses the chosen college's name.
        Assert.StartsWith("== Page_Main ==", shows[1]);
        Assert.DoesNotContain("Page_PickRole", shows[1]);
        Assert.Contains("九月的" + Table.Row("College", 1)["Name"], shows[1]);
    }

    [Fact]
    public void ResultPageShowsTheAdAndContinueOpensTheChat()
    {
        // The chat page opened with its five arguments then plays its talk to the success node.
        string[] shows = PlayerRun.Shows(PlayerRun.Run("call UIManager SwitchPage Page_Result; show; call Page_Result Continue; show; call Page_Chat Close; "
            + "call UIManager SwitchPage Page_Chat 3 7 0 2 none; wait 8; call Page_Chat ChooseOption 0; wait 3; show"));

        // shows[0] is the result page, shows[1] follows Continue, and shows[2] follows the
        // reopened chat.
        Assert.Contains("AdNode: 看视频领取双倍奖励", shows[0]);
        Assert.StartsWith("== Page_Chat ==", shows[1]);
        Assert.DoesNotContain("Page_Result", shows[1]);
        // The second chat argument, 7, matches the EventContent row whose title is shown.
        Assert.Contains("title: " + Table.ById("EventContent", 7)["Title"], shows[2]);
        Assert.Contains("ChatMessage#3\n    who: ", shows[2]);
        Assert.Contains("SuccessTitle: 成  功", shows[2]);
    }

    [Fact]
    public void TransitionPageGraduatesAndOpensTheStartCareerChatAtProgress7()
    {
        string prefs = PlayerRun.NewPrefs();
        // The offer page with arguments 2 2 and its button accept company 2's offer before the
        // transition page moves on.
        string[] shows = PlayerRun.Shows(PlayerRun.Run("call Page_CreateCharacter Continue; call UIManager SwitchPage Page_Transition; wait 2; show; "
            + "call UIManager SwitchPage Page_CompanyOfferInfo 2 2; call Page_CompanyOfferInfo ButtonClick; "
            + "call Page_Transition Continue; wait 4; show; call Page_Transition Continue; wait 4; show; call Page_Transition Continue; wait 10; show", prefs));

        // The first transition screen names college row 0, the default after Page_CreateCharacter
        // Continue.
        Assert.Contains("TextCollege: " + Table.Row("College", 0)["Name"], shows[0]);
        Assert.Contains("九月的" + Table.Row("College", 0)["Name"], shows[0]);
        Assert.Contains("TextAge: 年龄:22", shows[1]);
        Assert.Contains("确定了录用通知", shows[1]);
        Assert.Contains("准备去" + Table.ById("Company", 2)["Name"] + "报到", shows[2]);
        // The interview popup must not open on the second Continue; it appears only after the
        // third Continue and its 10-second wait.
        Assert.DoesNotContain("Page_Chat_Interview", shows[2]);
        Assert.Contains("== Page_Chat_Interview (popup) ==\n  title: " + Table.ById("EventContent", 7)["Title"], shows[3]);
        JObject save = PlayerRun.Saved(prefs);
        // Story progress lands on 7 and the calendar sits 14 days past the start.
        Assert.Equal(7, (int)save["GAME_EventContentProgress"]);
        Assert.Equal(14, Days(save, "GAME_startGameDate", "GAME_GameCalendar"));

        // The third line hands over at once: no earlier line follows it, and the openings come next.
        string[] handOff = PlayerRun.Shows(PlayerRun.Run("call UIManager SwitchPage Page_Transition; wait 3; show; call Page_Transition Continue; wait 4; show", LineThree()));
        // On the seeded third line, only option 3's text is listed, as a single item.
        Assert.Contains("Info: " + Table.ById("PureContentOption", 3)["OptionString"], handOff[0]);
        Assert.Single(Regex.Matches(handOff[0], "List_PureWordsItem#"));
        Assert.Contains("正在招聘应届生", handOff[1]);

        // Continue tapped again while last week's summary is still being told: the new summary is told whole.
        string again = PlayerRun.Run("call Page_CreateCharacter Continue; call UIManager SwitchPage Page_Transition; wait 3; call Page_Transition Continue; wait 4; "
            + "call ListEventOption#1 ButtonClick; call Page_SubmitResume ButtonClick; wait 1; call Page_Transition Continue; wait 0.1; call Page_Transition Continue; wait 5; show", null, 3);
        // The whole transcript is searched, so an error message printed anywhere in the run fails
        // the test.
        Assert.DoesNotContain("Exception", again);
        Assert.Contains("上周投递了1份简历", PlayerRun.Shows(again)[0]);
    }

    [Fact]
    public void TransitionPageFromLevel3DrawsFourOfTheLevelsEvents()
    {
        // Settings toggle 0 with JobLevelChanged 1 moves the player to the level this test draws
        // from, after an offer from company 2 is accepted.
        string screen = PlayerRun.Shows(PlayerRun.Run("call Page_CreateCharacter Continue; call UIManager SwitchPage Page_CompanyOfferInfo 2 2; call Page_CompanyOfferInfo ButtonClick; "
            + "call UIManager SwitchPage Page_Settings; set Page_Setting.ToggeList#0 on; call Page_Setting JobLevelChanged 1; call Page_Setting ButtonClick; "
            + "call UIManager SwitchPage Page_Transition; wait 2; show"))[0];

        // Each capture is the Info word two lines below an event-operation item.
        var titles = Regex.Matches(screen, @"ListEventOperation#\d+\n.*\n\s+Info: (\S+)").Select(m => m.Groups[1].Value).ToList();
        var level3 = Table.Rows("EventContent").Where(r => (int)r["PlayerLevel"] == 3).Select(r => (string)r["Title"]).ToList();
        // Four distinct titles, each from a level-3 EventContent row, and none of the college line
        // used on the job-hunt transition.
        Assert.Equal(4, titles.Distinct().Count());
        Assert.All(titles, t => Assert.Contains(t, level3));
        Assert.DoesNotContain("TextCollege", screen);
    }

    [Fact]
    public void PickRoleScenesHighlightOneRowPerListAndSaveTheDropdownChoice()
    {
        string prefs = PlayerRun.NewPrefs();
        // CollegeItem#2 and #3 are tapped in turn, then #7; HideCollegeNode follows, then the
        // second scene saves its dropdowns, and both scenes are loaded again.
        string[] shows = PlayerRun.Shows(PlayerRun.Run("scene PickRoleScene; call CollegeItem#2 Clicked; call CollegeItem#3 Clicked; call CollegeItem#7 Clicked; show; "
            + "call PickRoleScene HideCollegeNode; show; scene PickRoleScene2; call PickRoleScene2 RadomName; "
            + "set PickRoleScene2.collegeList 2; set PickRoleScene2.specialityList 1; call PickRoleScene2 Play; show; "
            + "scene PickRoleScene; show; scene PickRoleScene2; show", prefs));

        // College and speciality items share the CollegeItem name: one per row of each table.
        Assert.Equal(Table.Rows("College").Count + Table.Rows("Speciality").Count, Regex.Matches(shows[0], @"CollegeItem#\d+\n").Count);
        // Only two highlights remain: tapping #3 took the highlight from #2, and #7 is in the
        // other list.
        Assert.Equal(2, Regex.Matches(shows[0], @"focusImg: \[focus\]").Count);
        Assert.Contains("CollegeItem#3\n  focusImg: [focus]\n  myName: " + Table.Row("College", 2)["Name"], shows[0]);
        Assert.Contains("CollegeItem#7\n  focusImg: [focus]\n  fullName: " + Table.Row("Speciality", 1)["Name"], shows[0]);
        // Once the college node is hidden, no college name is on screen, while the speciality list
        // still shows its first row.
        Assert.DoesNotContain("myName", shows[1]);
        Assert.Contains("fullName: " + Table.Row("Speciality", 0)["Name"], shows[1]);

        Assert.Contains("captionText: " + Table.Row("College", 2)["Name"], shows[2]);
        JObject save = PlayerRun.Saved(prefs);
        // The name input shows the exact name that was saved.
        Assert.Contains("nameInput: input \"" + save["GAME_PLAYERNAME"] + "\"", shows[2]);
        Assert.Contains(Table.Rows("PlayerName"), r => (string)r["Name"] == (string)save["GAME_PLAYERNAME"]);
        Assert.Equal((int)Table.Row("College", 2)["ID"], (int)save["GAME_COLLEGEID"]);
        Assert.Equal((int)Table.Row("Speciality", 1)["ID"], (int)save["GAME_SPECIALITYID"]);

        // Loaded a second time, each scene fills its lists again.
        Assert.Equal(Regex.Matches(shows[0], @"CollegeItem#\d+\n").Count, Regex.Matches(shows[3], @"CollegeItem#\d+\n").Count);
        Assert.Contains("collegeList: dropdown 0 of [" + Table.Row("College", 0)["Name"], shows[4]);
    }
}
