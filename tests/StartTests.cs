using System.IO;
using Newtonsoft.Json.Linq;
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
        string wrapBothWays = "call Page_CreateCharacter PreCollege; show; call Page_CreateCharacter NextCollege; call Page_CreateCharacter NextCollege; ";

        string screen = PlayerRun.Run(wrapBothWays + "call Page_CreateCharacter PreMajor; call Page_CreateCharacter PreAvatar; show; call Page_CreateCharacter Continue; show", prefs);

        Assert.Contains("college: " + Table.Row("College", -1)["Name"], screen);
        Assert.Contains("college: " + Table.Row("College", 1)["Name"], screen);
        Assert.Contains("major: " + Table.Row("Speciality", -1)["Name"], screen);
        Assert.Contains("head: [" + Table.Row("Avatar", -1)["HeadImgName"] + "]", screen);
        Assert.Contains("== Page_Recruitment ==", screen);
        JObject save = PlayerRun.Saved(prefs);
        Assert.Equal(1, (int)save["GAME_LEVELPROGRESS"]);
        Assert.Equal((int)Table.Row("College", 1)["ID"], (int)save["GAME_COLLEGEID"]);
        Assert.Equal((int)Table.Row("Speciality", -1)["ID"], (int)save["GAME_SPECIALITYID"]);
        Assert.Equal((int)Table.Row("Avatar", -1)["ID"], (int)save["GAME_Avatar"]);

        string again = PlayerRun.Run("", prefs);

        Assert.DoesNotContain("== Page_CreateCharacter ==", again);
        Assert.Contains("TextCollege: " + Table.Row("College", 1)["Name"], again);
    }
}
