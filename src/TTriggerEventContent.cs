/*
 * Lazily built lookup of TriggerEventContentInfo by ID. The first lookup loads JSON through
 * GameTableManager, keeps the `output` array and indexes it in DicCache. If IDs repeat, the last
 * row wins. An unknown ID logs an error and returns a new blank info.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class TTriggerEventContent
{
	private static TTriggerEventContent mInstance;

	public TriggerEventContentInfo[] output;

	public Dictionary<int, TriggerEventContentInfo> DicCache = new Dictionary<int, TriggerEventContentInfo>();

	public static TTriggerEventContent Instance
	{
		get
		{
			return mInstance ?? (mInstance = new TTriggerEventContent());
		}
	}

	public void Initialize(string _json)
	{
		// Parses into a temporary instance and copies only `output`; DicCache is filled by the
		// loop below.
		TTriggerEventContent tTriggerEventContent = JsonUtility.FromJson<TTriggerEventContent>(_json);
		output = tTriggerEventContent.output;
		foreach (TriggerEventContentInfo triggerEventContentInfo in output)
		{
			DicCache[triggerEventContentInfo.ID] = triggerEventContentInfo;
		}
	}

	public TriggerEventContentInfo GetTriggerEventContentInfo(int id)
	{
		// Load is triggered by `output` being null, so the table is read once on the first lookup.
		if (output == null)
		{
			string path = "Json";
			Initialize(Singleton<GameTableManager>.Instance.GetJson(path + "/TriggerEventContent"));
		}
		if (DicCache.ContainsKey(id))
		{
			return DicCache[id];
		}
		Debug.LogError("Can't get TriggerEventContent meta info with ID: " + id);
		// Returns a fresh, non-null object with ID 0 and null strings, not a cached entry.
		return new TriggerEventContentInfo();
	}
}
