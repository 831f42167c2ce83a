/*
 * Caches ContentInfo rows by ID in the shared TContent, loading the "Json/Content" text through
 * GameTableManager on the first GetContentInfo while output is null. Initialize keeps the parsed
 * output array and indexes it into DicCache, with a later row replacing an earlier one of the same
 * ID.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TContent
{
	private static TContent mInstance;

	public Dictionary<int, ContentInfo> DicCache = new Dictionary<int, ContentInfo>();	
	public static TContent Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new TContent();

            return mInstance;
        }
    }
	public ContentInfo[] output;
	
	public void Initialize(string _json)
    {
        var fromJson = JsonUtility.FromJson<TContent>(_json);
        output = fromJson.output;

        foreach(ContentInfo tempData in output)
        {
            DicCache[tempData.ID] = tempData;
        }
    }

	public ContentInfo GetContentInfo(int id)
	{
		if (output == null)
        {
            string jsonDirectory = "Json";
            Initialize(GameTableManager.Instance.GetJson(jsonDirectory + "/Content"));
        }
		
		if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        else
        {
            // Misses log and return a new default ContentInfo, built afresh each time.
            Debug.LogError("Can't get Content meta info with ID: " + id);
            return new ContentInfo();
        }
	}
}
