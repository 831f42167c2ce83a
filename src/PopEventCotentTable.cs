/*
 * Keeps PopEventCotent rows in the shared TPopEventCotent, keyed by ID; each row has a title,
 * content, two button sets of text, icon and background, and six string Var fields.
 * GetPopEventCotentInfo fills output and DicCache from "Json/PopEventCotent" via GameTableManager
 * the first time output is null, then reads from DicCache.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TPopEventCotent
{
	private static TPopEventCotent mInstance;

	public Dictionary<int, PopEventCotentInfo> DicCache = new Dictionary<int, PopEventCotentInfo>();	
	public static TPopEventCotent Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TPopEventCotent();

            return mInstance;
        }
    }
	public PopEventCotentInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TPopEventCotent>(_json);
        output = fromJson.output;

        foreach(PopEventCotentInfo tempData in output)
        {
            // Iteration follows array order, so for a repeated ID DicCache keeps the row that
            // comes later in the JSON.
            DicCache[tempData.ID] = tempData;
        }
    }

	public PopEventCotentInfo GetPopEventCotentInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/PopEventCotent"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get PopEventCotent meta info with ID: " + id);
            return new PopEventCotentInfo();
        }
	}
}
[System.Serializable]
public class PopEventCotentInfo
{	
	public int ID;
	public string Title;
	public string Content;
	public string ButtonString1;
	public string ButtonIcon1;
	public string ButtonBg1;
	public string ButtonString2;
	public string ButtonIcon2;
	public string ButtonBg2;
	public string Var1;
	public string Var2;
	public string Var3;
	public string Var4;
	public string Var5;
	public string Var6;
	
    /// <summary>
    /// Returns a new object with the same fifteen field values. All are strings or an int, so the
    /// copy shares no mutable state with the cached row.
    /// </summary>
    public PopEventCotentInfo Clone()
    {
        return new PopEventCotentInfo
        {
            ID = ID,
            Title = Title,
            Content = Content,
            ButtonString1 = ButtonString1,
            ButtonIcon1 = ButtonIcon1,
            ButtonBg1 = ButtonBg1,
            ButtonString2 = ButtonString2,
            ButtonIcon2 = ButtonIcon2,
            ButtonBg2 = ButtonBg2,
            Var1 = Var1,
            Var2 = Var2,
            Var3 = Var3,
            Var4 = Var4,
            Var5 = Var5,
            Var6 = Var6,
        };
    }
}
