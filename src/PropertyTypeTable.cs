/*
 * Holds property type rows, each an ID with a Name and a Unit string, in the shared TPropertyType.
 * The first GetPropertyTypeInfo while output is null loads "Json/PropertyType" through
 * GameTableManager and Initialize; later lookups read DicCache.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TPropertyType
{
	private static TPropertyType mInstance;

	public Dictionary<int, PropertyTypeInfo> DicCache = new Dictionary<int, PropertyTypeInfo>();	
	public static TPropertyType Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TPropertyType();

            return mInstance;
        }
    }
	public PropertyTypeInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TPropertyType>(_json);
        output = fromJson.output;

        foreach(PropertyTypeInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public PropertyTypeInfo GetPropertyTypeInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/PropertyType"));
        }
		
		// A hit returns the stored object, the same instance on every call for that ID, so edits
		// made to it persist in the table.
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get PropertyType meta info with ID: " + id);
            // The blank fallback has ID 0 and a null Name and Unit.
            return new PropertyTypeInfo();
        }
	}
}
[System.Serializable]
public class PropertyTypeInfo
{	
	public int ID;
	public string Name;
	public string Unit;
	
    public PropertyTypeInfo Clone()
    {
        return new PropertyTypeInfo
        {
            ID = ID,
            Name = Name,
            Unit = Unit,
        };
    }
}
