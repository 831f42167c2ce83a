/*
 * College table loaded like the other tables: GetCollegeInfo parses the Json/College resource on
 * its first call and indexes the rows by ID in DicCache. For an unknown ID it logs an error and
 * returns a blank CollegeInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TCollege
{
    public CollegeInfo[] output;
    private static TCollege mInstance;
    public Dictionary<int, CollegeInfo> DicCache = new Dictionary<int, CollegeInfo>();
    

    public static TCollege Instance
    {
        get { return mInstance ?? (mInstance = new TCollege()); }
    }

    public void Initialize(string _json)
    {
        TCollege fromJson = JsonUtility.FromJson<TCollege>(_json);
        output = fromJson.output;
        foreach (var collegeInfo in output)
            DicCache[collegeInfo.ID] = collegeInfo;
    }
    
    public CollegeInfo GetCollegeInfo(int id)
    {
        if (output == null)
        {
            string jsonDirectory = "Json";
            this.Initialize(Singleton<GameTableManager>.Instance.GetJson(jsonDirectory + "/" + "College"));
        }
        if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        Debug.LogError("Can't get College meta info with ID: " + id);
        // The blank row has default field values rather than being null.
        return new CollegeInfo();
    }
}
