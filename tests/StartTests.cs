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
}
