/*
 * Provides role rows (name, description, head image name) keyed by ID through the shared TRole.
 * GetRoleInfo loads "Json/Role" via GameTableManager into Initialize when output is null, then
 * answers from DicCache.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TRole
{
	private static TRole mInstance;

	public Dictionary<int, RoleInfo> DicCache = new Dictionary<int, RoleInfo>();	
	public static TRole Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TRole();

            return mInstance;
        }
    }
	public RoleInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TRole>(_json);
        // output is replaced by the new array, while DicCache only gains or overwrites entries.
        output = fromJson.output;

        foreach(RoleInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public RoleInfo GetRoleInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/Role"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get Role meta info with ID: " + id);
            // Unknown IDs, such as 0 when no row has ID 0, log an error and get a new RoleInfo
            // whose HeadImgName is null.
            return new RoleInfo();
        }
	}
}
[System.Serializable]
public class RoleInfo
{	
	public int ID;
	public string Name;
	public string Desc;
	public string HeadImgName;
	
    public RoleInfo Clone()
    {
        return new RoleInfo
        {
            ID = ID,
            Name = Name,
            Desc = Desc,
            HeadImgName = HeadImgName,
        };
    }
}
