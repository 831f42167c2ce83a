/*
 * Holds event content option rows, each tying an EventContentID to button text, icons and property
 * type/value pairs, and looks them up by ID through the shared TEventContentOption. The first
 * lookup while output is null loads "Json/EventContentOption" via GameTableManager into output and
 * DicCache. A missing ID logs an error and returns a blank option.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TEventContentOption
{
	private static TEventContentOption mInstance;

	public Dictionary<int, EventContentOptionInfo> DicCache = new Dictionary<int, EventContentOptionInfo>();	
	public static TEventContentOption Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TEventContentOption();

            return mInstance;
        }
    }
	public EventContentOptionInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TEventContentOption>(_json);
        output = fromJson.output;

        foreach(EventContentOptionInfo tempData in output)
        {
            // DicCache is never cleared here. A second Initialize therefore keeps IDs that the new
            // text lacks and overwrites the ones it repeats.
            DicCache[tempData.ID] = tempData;
        }
    }

	public EventContentOptionInfo GetEventContentOptionInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/EventContentOption"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get EventContentOption meta info with ID: " + id);
            return new EventContentOptionInfo();
        }
	}
}
[System.Serializable]
public class EventContentOptionInfo
{	
	public int ID;
	public int EventContentID;
	public string OptionString;
	public string ButtonString;
	public int PlayerOperationType;
	public string ButtonIcon;
	public string ButtonBg;
	public int VarPropertyType;
	public int VarValue;
	public int EffectPropertyType;
	public int EffectPropertyValue;
	public int ButtonType;
	public string InteractiveSubject;
	public int ButtonEventID;
	public string OptionIcon;
    public bool IsActive;
    /// <summary>
    /// JsonUtility does not serialize DateTime, so after loading DeadLine stays default(DateTime)
    /// unless other code sets it; IsActive, a bool, is read like the other fields.
    /// </summary>
    public DateTime DeadLine;
	
    /// <summary>
    /// Returns an independent copy: every field is a value type or an immutable string, so changing
    /// the copy leaves the cached row in DicCache untouched.
    /// </summary>
    public EventContentOptionInfo Clone()
    {
        return new EventContentOptionInfo
        {
            ID = ID,
            EventContentID = EventContentID,
            OptionString = OptionString,
            ButtonString = ButtonString,
            PlayerOperationType = PlayerOperationType,
            ButtonIcon = ButtonIcon,
            ButtonBg = ButtonBg,
            VarPropertyType = VarPropertyType,
            VarValue = VarValue,
            EffectPropertyType = EffectPropertyType,
            EffectPropertyValue = EffectPropertyValue,
            ButtonType = ButtonType,
            InteractiveSubject = InteractiveSubject,
            ButtonEventID = ButtonEventID,
            OptionIcon = OptionIcon,
            IsActive = IsActive,
            DeadLine = DeadLine,
        };
    }
}
