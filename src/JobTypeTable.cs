/*
 * Holds job type rows (name, description, salary start and top, profession type, next job, boss,
 * competition duration and five level conditions) in the shared TJobType, keyed by ID.
 * GetJobTypeInfo loads "Json/JobType" via GameTableManager and Initialize when output is null,
 * then answers from DicCache. For unknown IDs it logs and returns a blank row.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TJobType
{
	private static TJobType mInstance;

	public Dictionary<int, JobTypeInfo> DicCache = new Dictionary<int, JobTypeInfo>();	
	public static TJobType Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TJobType();

            return mInstance;
        }
    }
	public JobTypeInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TJobType>(_json);
        output = fromJson.output;

        foreach(JobTypeInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public JobTypeInfo GetJobTypeInfo(int id)
	{
		// Loading is tied to this getter. Code that reads output or DicCache directly before any
		// GetJobTypeInfo or Initialize call finds output null and DicCache empty.
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/JobType"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            Debug.LogError("Can't get JobType meta info with ID: " + id);
            return new JobTypeInfo();
        }
	}
}
[System.Serializable]
public class JobTypeInfo
{	
	public int ID;
	public string Name;
	public string Description;
	public int SalaryStart;
	public int SalaryTop;
	public int ProfessionType;
	public int DefautNextJobID;
	public int BossID;
	public int DurationOfCompetition;
	/// <summary>
	/// Conditions come as five numbered pairs, with LevelConditionN matched by number to
	/// LevelConditionNValue; nothing in this class checks or evaluates them.
	/// </summary>
	public int LevelCondition1;
	public int LevelCondition1Value;
	public int LevelCondition2;
	public int LevelCondition2Value;
	public int LevelCondition3;
	public int LevelCondition3Value;
	public int LevelCondition4;
	public int LevelCondition4Value;
	public int LevelCondition5;
	public int LevelCondition5Value;
	
    /// <summary>
    /// Returns a copy of all nineteen fields, so callers can adjust it without changing the row
    /// held in DicCache.
    /// </summary>
    public JobTypeInfo Clone()
    {
        return new JobTypeInfo
        {
            ID = ID,
            Name = Name,
            Description = Description,
            SalaryStart = SalaryStart,
            SalaryTop = SalaryTop,
            ProfessionType = ProfessionType,
            DefautNextJobID = DefautNextJobID,
            BossID = BossID,
            DurationOfCompetition = DurationOfCompetition,
            LevelCondition1 = LevelCondition1,
            LevelCondition1Value = LevelCondition1Value,
            LevelCondition2 = LevelCondition2,
            LevelCondition2Value = LevelCondition2Value,
            LevelCondition3 = LevelCondition3,
            LevelCondition3Value = LevelCondition3Value,
            LevelCondition4 = LevelCondition4,
            LevelCondition4Value = LevelCondition4Value,
            LevelCondition5 = LevelCondition5,
            LevelCondition5Value = LevelCondition5Value,
        };
    }
}
