/*
 * Supplies player name rows, each an ID, a Name and an AvatarId, through the shared TPlayerName
 * and its DicCache. The first GetPlayerNameInfo while output is null loads "Json/PlayerName" via
 * GameTableManager; calling Initialize earlier with other text skips that load.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TPlayerName
{
	private static TPlayerName mInstance;

	public Dictionary<int, PlayerNameInfo> DicCache = new Dictionary<int, PlayerNameInfo>();	
	public static TPlayerName Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TPlayerName();

            return mInstance;
        }
    }
	public PlayerNameInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TPlayerName>(_json);
        output = fromJson.output;

        foreach(PlayerNameInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public PlayerNameInfo GetPlayerNameInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/PlayerName"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get PlayerName meta info with ID: " + id);
            // A miss gives a fresh PlayerNameInfo with a null Name and AvatarId 0, so a caller
            // showing the name gets null rather than text.
            return new PlayerNameInfo();
        }
	}
}
[System.Serializable]
public class PlayerNameInfo
{	
	public int ID;
	public string Name;
	public int AvatarId;
	
    public PlayerNameInfo Clone()
    {
        return new PlayerNameInfo
        {
            ID = ID,
            Name = Name,
            AvatarId = AvatarId,
        };
    }
}
