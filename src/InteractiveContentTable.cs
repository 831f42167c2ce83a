/*
 * Loads interactive dialogue rows and indexes them two ways: DicCache by row ID, and DicId from
 * EventContentID to row ID. Initialize fills both from JSON text. GetInteractiveContentInfo loads
 * "Json/InteractiveContent" on first use while output is null and then reads DicCache.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TInteractiveContent
{
	private static TInteractiveContent mInstance;

	public Dictionary<int, InteractiveContentInfo> DicCache = new Dictionary<int, InteractiveContentInfo>();	
	/// <summary>
	/// Only rows with a nonzero EventContentID enter DicId, so it holds one row ID per event
	/// content; a row with ID 12 and EventContentID 4 gives the entry 4 → 12.
	/// </summary>
	public Dictionary<int, int> DicId = new Dictionary<int, int>();
	public static TInteractiveContent Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TInteractiveContent();

            return mInstance;
        }
    }
	public InteractiveContentInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TInteractiveContent>(_json);
        output = fromJson.output;

        foreach(InteractiveContentInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;

            if (tempData.EventContentID !=0)
            {
	            // Add, unlike the indexer used for DicCache, throws ArgumentException on an
	            // existing key, so each nonzero EventContentID may appear on one row only. DicId
	            // is never cleared, so running Initialize twice on the same rows throws as well.
	            DicId.Add(tempData.EventContentID, tempData.ID);
            }
        }
    }

	public InteractiveContentInfo GetInteractiveContentInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/InteractiveContent"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get InteractiveContent meta info with ID: " + id);
            return new InteractiveContentInfo();
        }
	}
}
[System.Serializable]
public class InteractiveContentInfo
{	
	public int ID;
	public int EventContentID;
	public int SpeakerID;
	public string Content;
	public int HasOption;
	public int NextContentID;
	public int IsOver;
	public int Option1NextContentID;
	public int Option2NextContentID;
	public int PropertyType;
	public int PropertyValue;
	
    public InteractiveContentInfo Clone()
    {
        return new InteractiveContentInfo
        {
            ID = ID,
            EventContentID = EventContentID,
            SpeakerID = SpeakerID,
            Content = Content,
            HasOption = HasOption,
            NextContentID = NextContentID,
            IsOver = IsOver,
            Option1NextContentID = Option1NextContentID,
            Option2NextContentID = Option2NextContentID,
            PropertyType = PropertyType,
            PropertyValue = PropertyValue,
        };
    }
}
