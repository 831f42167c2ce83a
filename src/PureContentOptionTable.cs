/*
 * Serves pure content option rows by ID from the shared TPureContentOption. Each row links an
 * EventContentID to an option string, icon, variable and effect property pairs, a next option type
 * and ID, and an IsBreak flag. GetPureContentOptionInfo loads "Json/PureContentOption" via
 * GameTableManager the first time output is null, then reads DicCache.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TPureContentOption
{
	private static TPureContentOption mInstance;

	public Dictionary<int, PureContentOptionInfo> DicCache = new Dictionary<int, PureContentOptionInfo>();	
	public static TPureContentOption Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TPureContentOption();

            return mInstance;
        }
    }
	public PureContentOptionInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TPureContentOption>(_json);
        output = fromJson.output;

        foreach(PureContentOptionInfo tempData in output)
        {
            // The dictionary indexer overwrites existing keys, so for duplicate IDs only the last
            // such row stays reachable.
            DicCache[tempData.ID] = tempData;
        }
    }

	public PureContentOptionInfo GetPureContentOptionInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/PureContentOption"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get PureContentOption meta info with ID: " + id);
            return new PureContentOptionInfo();
        }
	}
}
[System.Serializable]
public class PureContentOptionInfo
{	
	public int ID;
	public int EventContentID;
	public string OptionString;
	public int VarPropertyType;
	/// <summary>
	/// VarValue is a string while VarPropertyType and the effect pair are ints; it is stored as
	/// given and not parsed in this class.
	/// </summary>
	public string VarValue;
	public int EffectPropertyType;
	public int EffectPropertyValue;
	public string OptionIcon;
	public int NextOptionType;
	public int NextOptionID;
	public bool IsBreak;
	
    /// <summary>
    /// Copies all eleven fields, each a value type or a string, so the copy is independent of the
    /// cached row.
    /// </summary>
    public PureContentOptionInfo Clone()
    {
        return new PureContentOptionInfo
        {
            ID = ID,
            EventContentID = EventContentID,
            OptionString = OptionString,
            VarPropertyType = VarPropertyType,
            VarValue = VarValue,
            EffectPropertyType = EffectPropertyType,
            EffectPropertyValue = EffectPropertyValue,
            OptionIcon = OptionIcon,
            NextOptionType = NextOptionType,
            NextOptionID = NextOptionID,
            IsBreak = IsBreak,
        };
    }
}
