/*
 * Runs the game through PlayerRun scripts to check character creation. A first run lands on the
 * creation page showing the first rows of the Avatar, College and Speciality tables. Changing
 * choices and continuing writes a save that a later run with the same prefs file resumes. A second
 * class drives the page directly in the engine loop to check that a refused name raises a timed
 * alert and keeps the page open.
 */
using System.IO;
using ByteDance.Union;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameLoadsToCharacterCreationWithTheFirstRows()
    {
        string screen = PlayerRun.Run("show");

        Assert.Contains("加载中……100%", screen);
        Assert.Contains("== Page_CreateCharacter ==", screen);
        Assert.Contains("head: [" + Table.Row("Avatar", 0)["HeadImgName"] + "]", screen);
        Assert.Contains("college: " + Table.Row("College", 0)["Name"], screen);
        Assert.Contains("major: " + Table.Row("Speciality", 0)["Name"], screen);
    }

    [Fact]
    public void ChoicesWrapAndContinueSavesANewGameThatTheNextStartResumes()
    {
        string prefs = PlayerRun.NewPrefs();
        // From row 0, PreCollege should give row -1, then the two NextCollege steps give row 0 and
        // then row 1, which is the college expected in the save.
        string wrapBothWays = "call Page_CreateCharacter PreCollege; show; call Page_CreateCharacter NextCollege; call Page_CreateCharacter NextCollege; ";

        string screen = PlayerRun.Run(wrapBothWays + "call Page_CreateCharacter PreMajor; call Page_CreateCharacter PreAvatar; show; call Page_CreateCharacter Continue; show", prefs);

        Assert.Contains("college: " + Table.Row("College", -1)["Name"], screen);
        Assert.Contains("college: " + Table.Row("College", 1)["Name"], screen);
        Assert.Contains("major: " + Table.Row("Speciality", -1)["Name"], screen);
        Assert.Contains("head: [" + Table.Row("Avatar", -1)["HeadImgName"] + "]", screen);
        Assert.Contains("== Page_Recruitment ==", screen);
        // Continue writes the save: level progress 1 and the IDs of the rows last chosen.
        JObject save = PlayerRun.Saved(prefs);
        Assert.Equal(1, (int)save["GAME_LEVELPROGRESS"]);
        Assert.Equal((int)Table.Row("College", 1)["ID"], (int)save["GAME_COLLEGEID"]);
        Assert.Equal((int)Table.Row("Speciality", -1)["ID"], (int)save["GAME_SPECIALITYID"]);
        Assert.Equal((int)Table.Row("Avatar", -1)["ID"], (int)save["GAME_Avatar"]);

        // An empty script with the same prefs file starts from that save, so the creation page is
        // skipped.
        string again = PlayerRun.Run("", prefs);

        Assert.DoesNotContain("== Page_CreateCharacter ==", again);
        Assert.Contains("TextCollege: " + Table.Row("College", 1)["Name"], again);
    }
}

/// <summary>
/// Tests in this xUnit collection run one at a time, since they use shared engine instances and
/// prefs.
/// </summary>
[Collection("game state")]
public class CharacterNameRulesTests
{
    [Fact]
    public void ARefusedNameShowsTheAlertForTwoSecondsAndStaysOnThePage()
    {
        // Clears objects left by earlier runs and points prefs at a fresh file, so no saved game
        // skips creation.
        foreach (GameObject root in EngineLoop.Roots())
            Object.DestroyImmediate(root);
        PlayerPrefs.FilePath = PlayerRun.NewPrefs();
        // The tables are filled before the Global prefab and the page are created.
        TAvatar.Instance.Initialize(GameTableManager.Instance.GetJson("Json/Avatar"));
        TCollege.Instance.Initialize(GameTableManager.Instance.GetJson("Json/College"));
        TSpeciality.Instance.Initialize(GameTableManager.Instance.GetJson("Json/Speciality"));
        Object.Instantiate(Resources.Load<GameObject>("Prefab/Global"));
        var page = (Page_CreateCharacter)UIManager.Instance.SwitchPage("Page_CreateCharacter");
        EngineLoop.Run(0.5f);
        // The name the page checks.
        LGSDKDevKit.DevKitBase.Words.Add("王蓝莓");
        try
        {
            page.Continue();
            EngineLoop.Run(1f);

            // One second after Continue the alert is up and the page has not moved on; by 2.5
            // seconds the alert has closed.
            Assert.True(page.AlertObject.activeSelf);
            Assert.True(UIManager.Instance.GetPageIsActive("Page_CreateCharacter"));
            Assert.False(UIManager.Instance.GetPageIsActive("Page_Recruitment"));
            EngineLoop.Run(1.5f);
            Assert.False(page.AlertObject.activeSelf);
        }
        finally
        {
            // Removing the word in finally keeps it from affecting other tests even when an
            // assertion fails.
            LGSDKDevKit.DevKitBase.Words.Remove("王蓝莓");
        }
    }
}
