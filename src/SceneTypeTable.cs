/*
 * Looks up scene type rows, each an ID with two background name strings, through the shared
 * TSceneType. GetSceneTypeInfo loads "Json/SceneType" via GameTableManager and Initialize the
 * first time output is null; later calls use DicCache only.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TSceneType
{
	private static TSceneType mInstance;

	public Dictionary<int, SceneTypeInfo> DicCache = new Dictionary<int, SceneTypeInfo>();	
	public static TSceneType Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TSceneType();

            return mInstance;
        }
    }
	public SceneTypeInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TSceneType>(_json);
        output = fromJson.output;

        foreach(SceneTypeInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public SceneTypeInfo GetSceneTypeInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/SceneType"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get SceneType meta info with ID: " + id);
            // A miss logs and returns a new SceneTypeInfo with both names null.
            return new SceneTypeInfo();
        }
	}
}
[System.Serializable]
public class SceneTypeInfo
{	
	public int ID;
	public string BackGroundName;
	public string BgImgName;
	
    /// <summary>
    /// Both name strings are immutable, so the copy is fully independent of the cached row.
    /// </summary>
    public SceneTypeInfo Clone()
    {
        return new SceneTypeInfo
        {
            ID = ID,
            BackGroundName = BackGroundName,
            BgImgName = BgImgName,
        };
    }
}
