/*
 * Maps professional type IDs to names through the shared TProfessionalType.
 * GetProfessionalTypeInfo loads "Json/ProfessionalType" into output and DicCache via Initialize
 * when output is null. Unknown IDs log an error and return a blank row.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TProfessionalType
{
	private static TProfessionalType mInstance;

	public Dictionary<int, ProfessionalTypeInfo> DicCache = new Dictionary<int, ProfessionalTypeInfo>();	
	public static TProfessionalType Instance
    {
        get
        {
            // Created on first access of Instance. A TProfessionalType made with new elsewhere has
            // its own separate output and DicCache.
            if (mInstance == null)
                mInstance = new TProfessionalType();

            return mInstance;
        }
    }
	public ProfessionalTypeInfo[] output;
	
	public void Initialize(string _json)
    {
        // FromJson builds a throwaway TProfessionalType and only its output array is taken;
        // DicCache on this instance is then filled from that array.
        var fromJson = JsonUtility.FromJson<TProfessionalType>(_json);
        output = fromJson.output;

        foreach(ProfessionalTypeInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public ProfessionalTypeInfo GetProfessionalTypeInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/ProfessionalType"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get ProfessionalType meta info with ID: " + id);
            return new ProfessionalTypeInfo();
        }
	}
}
[System.Serializable]
public class ProfessionalTypeInfo
{	
	public int ID;
	public string Name;
	
    public ProfessionalTypeInfo Clone()
    {
        return new ProfessionalTypeInfo
        {
            ID = ID,
            Name = Name,
        };
    }
}
