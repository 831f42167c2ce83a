/*
 * Provides game level rows (name, start content ID, aim, story text, player level, type) through
 * the shared TGameLevel, keyed by ID. The first GetGameLevelInfo while output is null pulls
 * "Json/GameLevel" from GameTableManager into Initialize; afterwards lookups use DicCache only.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TGameLevel
{
	private static TGameLevel mInstance;

	public Dictionary<int, GameLevelInfo> DicCache = new Dictionary<int, GameLevelInfo>();	
	public static TGameLevel Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TGameLevel();

            return mInstance;
        }
    }
	public GameLevelInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TGameLevel>(_json);
        output = fromJson.output;

        foreach(GameLevelInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public GameLevelInfo GetGameLevelInfo(int id)
	{
		// output, not DicCache, marks the table as loaded. A JSON whose output is an empty array
		// still counts as loaded, so every later ID misses and logs rather than reloading.
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/GameLevel"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get GameLevel meta info with ID: " + id);
            return new GameLevelInfo();
        }
	}
}
[System.Serializable]
public class GameLevelInfo
{	
	public int ID;
	public string Name;
	public int StartContentID;
	public string Aim;
	public string StoryBackground;
	public int PlayerLevel;
	public int Type;
	
    public GameLevelInfo Clone()
    {
        return new GameLevelInfo
        {
            ID = ID,
            Name = Name,
            StartContentID = StartContentID,
            Aim = Aim,
            StoryBackground = StoryBackground,
            PlayerLevel = PlayerLevel,
            Type = Type,
        };
    }
}
