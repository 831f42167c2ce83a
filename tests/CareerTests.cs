/*
 * Plays the working-life stage from a save written straight to a prefs file. Save builds that
 * JSON, PlayerRun.Run drives the game with a script of call, wait and show commands, and each test
 * checks the screens Shows splits from the output and the values PlayerRun.Saved reads back. Each
 * show adds one screen, so screens are indexed by how many shows came before them, and adding or
 * removing a show shifts every later index in that test. Stat reads one entry of the stat
 * dictionary, which the save holds as a JSON string of parallel key and value arrays.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>Working life (jobs 10 to 15), each run from a save at work, as the end of job 8 leaves it.</summary>
public class CareerTests
{
    /// <summary>
    /// One chat round: continue the work page, snapshot the opened chat, pick the first option and
    /// leave six seconds for it to close. Each use adds one screen.
    /// </summary>
    const string Chat = "call Page_WorkEvent Continue; wait 8; show; call Page_ChatEvent ChooseOption 0; wait 6; ";

    /// <summary>A save at work: company 1, the given job and level, 8000 a month since 1 July 2027.</summary>
    static string Save(string calendar, string review, int level = 3, int job = 2, int[] stats = null, string more = "")
    {
        string prefs = PlayerRun.NewPrefs();
        // more is spliced in as raw members between braces, so it must be comma-separated "key":
        // value pairs with no outer braces. An empty string gives an empty object for the lines
        // below to fill.
        JObject save = JObject.Parse("{" + more + "}");
        save["GAME_LEVELPROGRESS"] = 1;
        save["GAME_PLAYERNAME"] = "王蓝莓";
        save["GAME_Level"] = level;
        save["GAME_CompanyId"] = 1;
        save["GAME_JobId"] = job;
        save["GAME_Salary"] = 8000;
        save["GAME_StartCareerDate"] = save["GAME_PromotionDate"] = "2027-07-01";
        save["GAME_GameCalendar"] = calendar;
        save["GAME_KpiDate"] = review;
        if (stats != null)
            save["GAME_DicProperty"] = "{\"keys\":[1,2,3,4,5],\"values\":[" + string.Join(",", stats) + "]}";
        File.WriteAllText(prefs, save.ToString());
        return prefs;
    }

    static int Stat(string prefs, int type)
    {
        // The save is parsed first and this string value second. The value is taken at the
        // position its key has in keys, so the order the game writes them in does not matter. A
        // type missing from keys gives -1, and the JArray index then throws.
        JObject dic = JObject.Parse((string)PlayerRun.Saved(prefs)["GAME_DicProperty"]);
        return (int)dic["values"][dic["keys"].Select(k => (int)k).ToList().IndexOf(type)];
    }

    [Fact]
    public void WorkWeekPaysInJanuaryRemindsThreeTimesAndOpensTheLevelsEvents()
    {
        // December's pay is taken: the flag must reopen when the year turns.
        string prefs = Save("2027-12-30", "2028-02-01", more: "\"GAME_IsGetSalary\": 1");
        // Screens: 0 is the first week, 1 the chat after it, 2 and 3 the pay week four and six
        // seconds after Continue, 4 to 6 the next three chats and 7 the review week.
        string output = PlayerRun.Run("call Page_WorkEvent Continue; wait 8; show; " + Chat
            + "call Page_WorkEvent Continue; wait 4; show; wait 2; show; " + Chat + Chat + Chat
            + "call Page_WorkEvent Continue; wait 5; show", prefs, 19);

        // The pay lines must agree: 8000 earned less 6400 spent is the 1600 that savings grow by.
        // The reminders then count down three, two and one weeks to the review on 1 February.
        PlayerRun.InOrder(output, "TextMonth: 01", "这周没有发生什么特别的事", "title: " + Table.ById("EventContent", 101)["Title"],
            "这个月工资收入8000", "本月消费了6400", "很开心，银行存款增加1600",
            "考核大会还剩三周就要召开了", "title: " + Table.ById("EventContent", 102)["Title"], "考核大会还剩二周就要召开了",
            "考核大会还剩一周就要召开了", "考核大会召开了，所有人都汇报了这段时间的成果", "最终的结果会是什么呢？");
        string[] screens = PlayerRun.Shows(output);
        PlayerRun.InOrder(screens[0], "CompanyLogo: [logo_1]", "TextCompany: 蓝莓科技公司", "TextJob: 开发工程师", "TextSalary: 8000/月", "DailyTitle: ");
        // Two seconds before screen 3, the money figure must lie strictly between 0 and 1600, so
        // it counts up rather than jumping to the total.
        int counting = int.Parse(screens[2].Split("MoneyText: ")[1].Split('\n')[0]);
        Assert.InRange(counting, 1, 1599);
        Assert.Contains("MoneyText: 1600", screens[3]);
        Assert.Equal(1600, Stat(prefs, 13));

        // With no career date saved, the age counts from the default start, next July.
        string noStart = PlayerRun.NewPrefs();
        File.WriteAllText(noStart, "{\"GAME_LEVELPROGRESS\": 1, \"GAME_Level\": 3, \"GAME_CompanyId\": 1, \"GAME_GameCalendar\": \"" + DateTime.Now.Year + "-09-01\"}");
        Assert.Contains("TextAge: 22岁", PlayerRun.Run("show", noStart));
    }

    [Fact]
    public void ChatEventReplaysByAdThenSavesTheStatAndShowsTheSummaryOnTheWorkPage()
    {
        string prefs = Save("2027-07-01", "2027-10-01");
        // Screens: 0 is the chat on open, 1 a fifth of a second after ViewAD, 2 the work page
        // after the first answer, 3 the second chat from Chat and 4 the work page after it.
        string[] screens = PlayerRun.Shows(PlayerRun.Run("call Page_WorkEvent Continue; wait 6; show; call Page_ChatEvent ViewAD; wait 0.2; show; wait 5; "
            + "call Page_ChatEvent ChooseOption 0; wait 6; show; " + Chat + "show", prefs, 1));

        PlayerRun.InOrder(screens[0], "title: " + Table.ById("EventContent", 101)["Title"], "aim: " + Table.ById("EventContent", 101)["Aim"], "sayWhat: " + Table.ById("EventContent", 101)["Content"], "who: 人事小美", "ChooseOption 0: ", "ChooseOption 1: ");
        // The replay starts the chat over: a skip button appears and the HR line shown before is
        // gone.
        Assert.Contains("QuickStartOperation: 跳过", screens[1]);
        Assert.DoesNotContain("who: 人事小美", screens[1]);
        // The ended chat lies under the work page, which is on top with the summary, the stat line and a side event.
        PlayerRun.InOrder(screens[2], "== Page_Chat_Event (popup) ==", "== Page_WorkEvent ==", "Info: " + Table.ById("EventContent", 101)["GoodSummary"], "Info: 你的学力提高了4点", "ListAttachEvent#1", "ButtonName: 处理");
        // The second chat also takes option 0, yet it ends on event 102's bad summary with no stat
        // line, so option 0 is the wrong answer there.
        PlayerRun.InOrder(screens[4], "== Page_WorkEvent ==", "Info: " + Table.ById("EventContent", 102)["BadSummary"], "ListAttachEvent#1");
        Assert.DoesNotContain("提高了", screens[4]);
        Assert.Equal(4, Stat(prefs, 1));
        JObject saved = PlayerRun.Saved(prefs);
        Assert.Equal(new[] { 2, 1, 2 }, new[] { (int)saved["GAME_TotalCountOfOptions"], (int)saved["GAME_TotalCountOfCorrectOptions"], (int)saved["GAME_EventContentIndex"] });
    }

    [Fact]
    public void SideEventsGainByThePlainButtonAndDoubleByTheAdButton()
    {
        string prefs = Save("2027-07-01", "2027-10-01");
        string side = "call ListAttachEvent ButtonClick; wait 1; show; ";
        // The first chat takes option 0 and its side event is handled by the plain button (screens
        // 0 to 2). The second takes option 1 and its side event is handled by ViewAD (screens 3 to
        // 5).
        string[] screens = PlayerRun.Shows(PlayerRun.Run("call Page_WorkEvent Continue; wait 8; call Page_ChatEvent ChooseOption 0; wait 6; " + side
            + "call Page_AttachEvent ButtonClick; wait 0.5; show; wait 3; show; call Page_WorkEvent Continue; wait 8; call Page_ChatEvent ChooseOption 1; wait 6; "
            + side + "call Page_AttachEvent ViewAD; wait 0.5; show; wait 3; show", prefs, 1));

        JToken help = Table.Row("AttachEvents", 1), reading = Table.Row("AttachEvents", 0);
        PlayerRun.InOrder(screens[0], "== Page_SubEventPopUp (popup) ==", "TitleText: " + help["Title"], "ContentText: " + help["Content"], "ButtonClick: " + help["ButtonText"], "ViewAD: " + help["ButtonADText"]);
        int plain = int.Parse(screens[1].Split("GetText: 会话力+")[1].Split('\n')[0]);
        Assert.InRange(plain, 1, 3);
        PlayerRun.InOrder(screens[1], "Info: " + help["Title"], "ButtonAction: (button off)", "ButtonName: 已处理");
        Assert.DoesNotContain("Page_SubEventPopUp", screens[2]);
        Assert.Contains("TitleText: " + reading["Title"], screens[3]);
        int ad = int.Parse(screens[4].Split("GetText: 学力+")[1].Split('\n')[0]);
        // An ad gain must be even and at least 2, which is what doubling any plain gain of 1 or
        // more gives.
        Assert.True(ad % 2 == 0 && ad >= 2, "ad gain " + ad);
        Assert.Contains("MoneyText: -100", screens[5]);
        // Stat 1 adds the first chat's 4 to the ad gain, stat 3 holds the plain gain alone and
        // stat 13 holds the -100 shown on screen 5.
        Assert.Equal(new[] { 4 + ad, plain, -100 }, new[] { Stat(prefs, 1), Stat(prefs, 3), Stat(prefs, 13) });
    }

    [Fact]
    public void FailedReviewRewindsByAdThenStatsAt120PercentPromoteEarly()
    {
        string prefs = Save("2027-10-01", "2027-10-01", stats: new[] { 4, 8, 8, 8, 8 });
        // Screens: 0 is the review week, 1 the failed page, 2 two seconds after ViewAD, 3 the next
        // review after one more chat, 4 the promotion page and 5 the work page once it is closed.
        string[] screens = PlayerRun.Shows(PlayerRun.Run("call Page_WorkEvent Continue; wait 5; show; call Page_WorkEvent Continue; wait 2; show; "
            + "call Page_PromotionFailed ViewAD; wait 2; show; call Page_WorkEvent Continue; wait 8; call Page_ChatEvent ChooseOption 0; wait 6; "
            + "call Page_WorkEvent Continue; wait 4; show; call Page_WorkEvent Continue; wait 2; show; call Page_PromotionSuccess Continue; wait 2; show", prefs, 1));

        PlayerRun.InOrder(screens[0], "考核大会召开了", "你最近的表现引起了上层激烈的讨论", "最终的结果会是什么呢？");
        PlayerRun.InOrder(screens[1], "== Page_PromotionFailed ==", "ViewAD: ", "GameOver: ");
        // ViewAD rewinds the calendar to 1 July, the saved career start, instead of ending the
        // game.
        PlayerRun.InOrder(screens[2], "== Page_WorkEvent ==", "TextMonth: 07", "TextDay: 01", "又是新的一天");
        PlayerRun.InOrder(screens[3], "由于你最近表现非常突出", "上层决定提前将你晋升", "你升职了！");
        PlayerRun.InOrder(screens[4], "== Page_PromotionSuccess ==", "Head: [head_1]", "PlayerName: 王蓝莓", "Age: 22", "CompanyName: 蓝莓科技公司", "JobTitle: " + Table.Row("JobType", 10)["Name"]);
        PlayerRun.InOrder(screens[5], "== Page_WorkEvent ==", "TextJob: " + Table.Row("JobType", 10)["Name"], "平复一下激动的心情，继续奋斗吧");
        Assert.DoesNotContain("Page_PromotionSuccess", screens[5]);
        JObject saved = PlayerRun.Saved(prefs);
        // Promotion raises the level from 3 to 4 and the job id from 2 to 11, while the title
        // checked above comes from JobType row 10.
        Assert.Equal(new[] { 4, 11 }, new[] { (int)saved["GAME_Level"], (int)saved["GAME_JobId"] });
        Assert.Equal(new DateTime(2027, 9, 2), PlayerRun.Date(saved, "GAME_KpiDate"));
    }

    [Fact]
    public void GameOverOnAFailedReviewGoesBackToCharacterCreation()
    {
        string prefs = Save("2027-10-01", "2027-10-01");
        string[] screens = PlayerRun.Shows(PlayerRun.Run("call Page_WorkEvent Continue; wait 5; call Page_WorkEvent Continue; wait 2; show; "
            + "call Page_PromotionFailed GameOver; wait 1; show", prefs, 1));

        Assert.Contains("== Page_PromotionFailed ==", screens[0]);
        Assert.Contains("== Page_CreateCharacter ==", screens[1]);
        // Page headers begin with "== ". Splitting on a newline before one gives a single piece
        // only when no later page header follows, so the creation page stands alone.
        Assert.Single(screens[1].Split("\n== "));
        JObject saved = PlayerRun.Saved(prefs);
        Assert.Equal(new[] { 1, 0, 0 }, new[] { (int)saved["GAME_Level"], (int)saved["GAME_Money"], (int)saved["GAME_Salary"] });
    }

    [Fact]
    public void RankingMovesThePlayersRowToItsNewPlace()
    {
        // Eight rivals with 0 points. Their quotes are escaped twice because the list is a JSON
        // string inside the GAME_ListCompetitors value, which is itself raw text that Save parses.
        string rivals = string.Join(",", "张伟 李娜 王芳 刘洋 陈静 杨帆 赵磊 孙悦".Split(' ').Select(n => "{\\\"AvatarId\\\":1,\\\"Name\\\":\\\"" + n + "\\\",\\\"Point\\\":0}"));
        // Last seen 8th; now every answer right: first place.
        string prefs = Save("2027-07-01", "2027-10-01", stats: new[] { 10, 10, 10, 10, 10 }, more: "\"GAME_ListCompetitors\": \"{\\\"target\\\":[" + rivals
            + "]}\", \"GAME_LastRankIndex\": 7, \"GAME_TotalCountOfOptions\": 4, \"GAME_TotalCountOfCorrectOptions\": 4");
        // The first show comes straight after ButtonRanking, with no wait, while the player's row
        // is still eighth; the second comes two seconds later, once the row has moved.
        string output = PlayerRun.Run("call Page_WorkEvent ButtonRanking; show; wait 2; show; call Page_Ranking ClearClose; wait 1; show", prefs, 1);
        string[] screens = PlayerRun.Shows(output);

        string me = "bg: [my]";
        PlayerRun.InOrder(screens[0], "Title: " + Table.Row("JobType", 10)["Name"] + "候选人", "RankItem#1", "Icon: [no1]", "RankItem#2", "Icon: [no2]", "RankItem#3", "Icon: [no3]", "RankItem#8", me, "TextName: <color=#F8D5A9>我</color>", "TextPoint: <color=#F8D5A9>50</color>", "RankItem#9");
        Assert.DoesNotContain("Icon: [no1]", screens[0].Split(me)[1]);
        Assert.Contains("♪ soundPlayer: increase", output);
        // The first medal went over to the player's row.
        Assert.DoesNotContain("Icon: [no1]", screens[1].Split(me)[0]);
        // Cutting at RankItem#9 keeps only the player's row, which must now carry the first medal.
        Assert.Contains("Icon: [no1]", screens[1].Split(me)[1].Split("RankItem#9")[0]);
        Assert.DoesNotContain("Page_Rank", screens[2]);
        Assert.Equal(0, (int)PlayerRun.Saved(prefs)["GAME_LastRankIndex"]);
    }

    [Fact]
    public void PassedReviewAtTheTopJobOpensTheVictoryPageWhichStaysOnTop()
    {
        string prefs = Save("2028-02-10", "2028-02-10", 6, 13, new[] { 18, 18, 18, 18, 18 }, "\"GAME_IsGetSalary\": 1");
        // Screens 1 and 2 are two and seven seconds after the review is passed; in both, the
        // victory popup is the last page listed.
        string[] screens = PlayerRun.Shows(PlayerRun.Run("call Page_WorkEvent Continue; wait 5; show; call Page_WorkEvent Continue; wait 2; show; wait 5; show", prefs, 1));

        Assert.Contains("考核大会召开了", screens[0]);
        foreach (string screen in screens.Skip(1))
        {
            PlayerRun.InOrder(screen, "== Page_PromotionSuccess ==", "JobTitle: " + Table.Row("JobType", 12)["Name"], "== Page_GameVictory (popup) ==", "恭喜通关");
            Assert.DoesNotContain("\n== ", screen.Split("Page_GameVictory")[1]);
        }
        Assert.Equal(7, (int)PlayerRun.Saved(prefs)["GAME_Level"]);
    }
}
