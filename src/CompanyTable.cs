/*
 * Loads company rows from JSON into the lazily created shared TCompany and serves them by ID. The
 * first GetCompanyInfo call while output is still null fetches the "Json/Company" text through
 * GameTableManager and runs Initialize, which fills output and indexes it into DicCache. Later
 * calls read the dictionary only.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TCompany
{
	private static TCompany mInstance;

	/// <summary>
	/// Filled from output by Initialize; JsonUtility does not serialize Dictionary fields, so
	/// nothing is read into it from the JSON directly.
	/// </summary>
	public Dictionary<int, CompanyInfo> DicCache = new Dictionary<int, CompanyInfo>();	
	public static TCompany Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TCompany();

            return mInstance;
        }
    }
	public CompanyInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TCompany>(_json);
        output = fromJson.output;

        foreach(CompanyInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public CompanyInfo GetCompanyInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/Company"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            // An unknown ID, such as 42 when no row has ID 42, logs on every call. It yields a
            // fresh CompanyInfo with ID 0 and null strings, and that object is not cached.
            Debug.LogError("Can't get Company meta info with ID: " + id);
            return new CompanyInfo();
        }
	}
}
[System.Serializable]
public class CompanyInfo
{	
	public int ID;
	public string Name;
	public int ProfessionalType;
	public float SalaryBuff;
	public int JobID;
	public string Icon;
	
    public CompanyInfo Clone()
    {
        return new CompanyInfo
        {
            ID = ID,
            Name = Name,
            ProfessionalType = ProfessionalType,
            SalaryBuff = SalaryBuff,
            JobID = JobID,
            Icon = Icon,
        };
    }
}
