/*
 * Maps speciality IDs to rows holding a Name and a JobTypeID through the shared TSpeciality.
 * GetSpecialityInfo loads "Json/Speciality" through GameTableManager and Initialize when output is
 * null, then reads DicCache. JobTypeID is only stored here, not resolved.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TSpeciality
{
	private static TSpeciality mInstance;

	public Dictionary<int, SpecialityInfo> DicCache = new Dictionary<int, SpecialityInfo>();	
	public static TSpeciality Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TSpeciality();

            return mInstance;
        }
    }
	public SpecialityInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TSpeciality>(_json);
        output = fromJson.output;

        foreach(SpecialityInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public SpecialityInfo GetSpecialityInfo(int id)
	{
		// The null check runs on every call but loads only until Initialize has set output from
		// the parsed text.
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/Speciality"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get Speciality meta info with ID: " + id);
            // The fallback carries ID 0, JobTypeID 0 and a null Name.
            return new SpecialityInfo();
        }
	}
}
[System.Serializable]
public class SpecialityInfo
{	
	public int ID;
	public string Name;
	public int JobTypeID;
	
    public SpecialityInfo Clone()
    {
        return new SpecialityInfo
        {
            ID = ID,
            Name = Name,
            JobTypeID = JobTypeID,
        };
    }
}
