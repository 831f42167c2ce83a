/*
 * Avatar table built on the same lazy singleton pattern: Initialize parses JSON into output and
 * indexes the rows by ID. GetAvatarInfo loads the Json/Avatar resource on first use, and for an
 * unknown ID it logs an error and returns a blank AvatarInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TAvatar
{
    public AvatarInfo[] output;
    private static TAvatar mInstance;
    public Dictionary<int, AvatarInfo> DicCache = new Dictionary<int, AvatarInfo>();
    

    public static TAvatar Instance
    {
        get { return mInstance ?? (mInstance = new TAvatar()); }
    }

    public void Initialize(string _json)
    {
        TAvatar fromJson = JsonUtility.FromJson<TAvatar>(_json);
        output = fromJson.output;
        foreach (var avatarInfo in output)
            DicCache[avatarInfo.ID] = avatarInfo;
    }
    
    public AvatarInfo GetAvatarInfo(int id)
    {
        if (output == null)
        {
            string jsonDirectory = "Json";
            this.Initialize(Singleton<GameTableManager>.Instance.GetJson(jsonDirectory + "/" + "Avatar"));
        }
        if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        Debug.LogError("Can't get Avatar meta info with ID: " + id);
        return new AvatarInfo();
    }
}
[Serializable]
public class AvatarInfo
{
    public int ID;
    public string HeadImgName;
    
    /// <summary>
    /// Returns a copy with its own fields, so changing it leaves the cached row alone.
    /// </summary>
    public AvatarInfo Clone()
    {
        return new AvatarInfo
        {
            ID = ID,
            HeadImgName = HeadImgName
        };
    }
}
