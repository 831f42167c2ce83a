/*
 * Serializable wrapper that lets JsonUtility store a list of ints for SceneData.
 */
using System.Collections.Generic;
using System;
[Serializable]
public class PingdingBestRecord
{
	public List<int> record = new List<int>();
}
