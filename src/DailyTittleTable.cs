/*
 * Maps IDs to DailyTittleInfo rows, each just an ID and a Content string, loaded once from the
 * "Json/DailyTittle" text. TDailyTittle.Instance is the shared table; GetDailyTittleInfo triggers
 * Initialize when output is null and then answers from DicCache.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TDailyTittle
{
	private static TDailyTittle mInstance;

	public Dictionary<int, DailyTittleInfo> DicCache = new Dictionary<int, DailyTittleInfo>();	
	public static TDailyTittle Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TDailyTittle();

            return mInstance;
        }
    }
	public DailyTittleInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TDailyTittle>(_json);
        output = fromJson.output;

        foreach(DailyTittleInfo tempData in output)
        {
            // Rows are indexed by assignment, so if two rows share an ID the later one replaces
            // the earlier; rows with IDs 5 then 5 leave only the second.
            DicCache[tempData.ID] = tempData;
        }
    }

	public DailyTittleInfo GetDailyTittleInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/DailyTittle"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get DailyTittle meta info with ID: " + id);
            return new DailyTittleInfo();
        }
	}
}
[System.Serializable]
public class DailyTittleInfo
{	
	public int ID;
	public string Content;
	
    public DailyTittleInfo Clone()
    {
        return new DailyTittleInfo
        {
            ID = ID,
            Content = Content,
        };
    }
}
