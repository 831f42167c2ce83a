/*
 * Serves interview dialogue rows by ID from the shared TInteractiveInterview, loading
 * "Json/InteractiveInterview" through GameTableManager on the first lookup while output is null.
 * Each row carries a speaker, text, an option flag, next-content IDs with two option branches, and
 * a property type/value pair. The table links rows only through these ID fields and does not
 * follow them itself.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TInteractiveInterview
{
	private static TInteractiveInterview mInstance;

	public Dictionary<int, InteractiveInterviewInfo> DicCache = new Dictionary<int, InteractiveInterviewInfo>();	
	public static TInteractiveInterview Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TInteractiveInterview();

            return mInstance;
        }
    }
	public InteractiveInterviewInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TInteractiveInterview>(_json);
        output = fromJson.output;

        foreach(InteractiveInterviewInfo tempData in output)
        {
            // Indexed with the dictionary indexer, so duplicate IDs resolve to the last such row
            // in the array.
            DicCache[tempData.ID] = tempData;
        }
    }

	public InteractiveInterviewInfo GetInteractiveInterviewInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/InteractiveInterview"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get InteractiveInterview meta info with ID: " + id);
            return new InteractiveInterviewInfo();
        }
	}
}
[System.Serializable]
public class InteractiveInterviewInfo
{	
	public int ID;
	public int SpeakerID;
	public string Content;
	public int HasOption;
	public int NextContentID;
	public int IsOver;
	public int Option1NextContentID;
	public int Option2NextContentID;
	public int PropertyType;
	public int PropertyValue;
	
    /// <summary>
    /// Copies all ten values field by field. None is a mutable reference, so the copy can be
    /// changed freely without touching DicCache.
    /// </summary>
    public InteractiveInterviewInfo Clone()
    {
        return new InteractiveInterviewInfo
        {
            ID = ID,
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
