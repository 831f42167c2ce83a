using System.IO;
using UnityEngine;
using Xunit;

[Collection("game state")]
public class TablesAndDataTests
{
    [Fact]
    public void PropertyChangedBroadcastReachesSavedStats()
    {
        PlayerPrefs.FilePath = PlayerRun.NewPrefs();
        PlayerPrefs.DeleteAll();
        new GameObject("Global").AddComponent<NotificationManager>();
        GameTableManager.Instance.Init();
        GameData.Init();
        int before = GameData.GetProperty((int)PropertyType.学力);

        NotificationManager.Instance.Broadcast("PROPERTY_CHANGED", (int)PropertyType.学力, 4);

        Assert.Equal(before + 4, GameData.GetProperty((int)PropertyType.学力));
        string saved = PlayerPrefs.GetString("GAME_DicProperty");
        Assert.Equal(before + 4, JsonUtility.FromJson<Serialization<int, int>>(saved).ToDictionary()[(int)PropertyType.学力]);
    }
}
