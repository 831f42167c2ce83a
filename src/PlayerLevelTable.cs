/*
 * Stores per-level player rows (description, profession ID, five power values and a total) in the
 * shared TPlayerLevel, indexed by ID. GetPlayerLevelInfo loads "Json/PlayerLevel" through
 * GameTableManager and Initialize the first time output is null, and every call after that reads
 * DicCache.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TPlayerLevel
{
	private static TPlayerLevel mInstance;

	public Dictionary<int, PlayerLevelInfo> DicCache = new Dictionary<int, PlayerLevelInfo>();	
	public static TPlayerLevel Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TPlayerLevel();

            return mInstance;
        }
    }
	public PlayerLevelInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TPlayerLevel>(_json);
        output = fromJson.output;

        foreach(PlayerLevelInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public PlayerLevelInfo GetPlayerLevelInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/PlayerLevel"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            // For an unknown ID the error is logged on every such call, and a new PlayerLevelInfo
            // comes back with all numbers zero and Desc null.
            Debug.LogError("Can't get PlayerLevel meta info with ID: " + id);
            return new PlayerLevelInfo();
        }
	}
}
[System.Serializable]
public class PlayerLevelInfo
{	
	public int ID;
	public string Desc;
	public int ProfessionID;
	public int StudyPower;
	public int BussinessPower;
	public int ConversationPower;
	public int InfluencePower;
	public int CharmPower;
	/// <summary>
	/// TotalPower is read from the table as given; nothing here computes it from the five other
	/// powers.
	/// </summary>
	public int TotalPower;
	
    public PlayerLevelInfo Clone()
    {
        return new PlayerLevelInfo
        {
            ID = ID,
            Desc = Desc,
            ProfessionID = ProfessionID,
            StudyPower = StudyPower,
            BussinessPower = BussinessPower,
            ConversationPower = ConversationPower,
            InfluencePower = InfluencePower,
            CharmPower = CharmPower,
            TotalPower = TotalPower,
        };
    }
}
