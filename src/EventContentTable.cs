/*
 * Keeps event content rows (level, type, scene, texts, icon and option count bounds) in the shared
 * TEventContent, keyed by ID. GetEventContentInfo loads "Json/EventContent" through
 * GameTableManager and Initialize the first time output is null, then serves from DicCache.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TEventContent
{
	private static TEventContent mInstance;

	public Dictionary<int, EventContentInfo> DicCache = new Dictionary<int, EventContentInfo>();	
	public static TEventContent Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TEventContent();

            return mInstance;
        }
    }
	public EventContentInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TEventContent>(_json);
        output = fromJson.output;

        foreach(EventContentInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public EventContentInfo GetEventContentInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/EventContent"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            // The stored object itself is returned, so a caller's changes are seen by every later
            // lookup of that ID; Clone gives a private copy.
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get EventContent meta info with ID: " + id);
            // The fallback has ID 0, every int 0 and every string null, and a new one is built on
            // each failed call.
            return new EventContentInfo();
        }
	}
}
[System.Serializable]
public class EventContentInfo
{	
	public int ID;
	public int PlayerLevel;
	public int EventType;
	public int Scene;
	public string Title;
	public string Aim;
	public string Content;
	public string GoodSummary;
	public string BadSummary;
	public string ButtonString;
	public string Icon;
	public int IsRandomOptions;
	public int OptionsMin;
	public int OptionsMax;
	
    /// <summary>
    /// Copies all fourteen fields one by one. A field added to the class stays at its default in
    /// clones until it is also listed here.
    /// </summary>
    public EventContentInfo Clone()
    {
        return new EventContentInfo
        {
            ID = ID,
            PlayerLevel = PlayerLevel,
            EventType = EventType,
            Scene = Scene,
            Title = Title,
            Aim = Aim,
            Content = Content,
            GoodSummary = GoodSummary,
            BadSummary = BadSummary,
            ButtonString = ButtonString,
            Icon = Icon,
            IsRandomOptions = IsRandomOptions,
            OptionsMin = OptionsMin,
            OptionsMax = OptionsMax,
        };
    }
}
