/*
 * Holds the attach-event table as a lazily created singleton. Initialize fills its output array
 * from JSON and indexes the rows by ID in DicCache. GetAttachEventsInfo loads the
 * Json/AttachEvents resource on first use, then looks rows up by ID. GameData.Init reads output
 * directly, so this table must be initialized before Init runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TAttachEvents
{
    public AttachEventsInfo[] output;
    private static TAttachEvents mInstance;
    public Dictionary<int, AttachEventsInfo> DicCache = new Dictionary<int, AttachEventsInfo>();
    
    public static TAttachEvents Instance
    {
        // Created on first access, with output still null until Initialize runs.
        get { return mInstance ?? (mInstance = new TAttachEvents()); }
    }

    public void Initialize(string _json)
    {
        // JsonUtility fills a temporary instance whose output array is then taken over, so the
        // JSON needs a top-level output field. DicCache is added to without being cleared, so a
        // later row with the same ID replaces an earlier one.
        TAttachEvents fromJson = JsonUtility.FromJson<TAttachEvents>(_json);
        output = fromJson.output;
        foreach (var attachEventsInfo in output)
            DicCache[attachEventsInfo.ID] = attachEventsInfo;
    }
    
    public AttachEventsInfo GetAttachEventsInfo(int id)
    {
        // The table is fetched only while output is still null.
        if (output == null)
        {
            string jsonDirectory = "Json";
            this.Initialize(Singleton<GameTableManager>.Instance.GetJson(jsonDirectory + "/" + "AttachEvents"));
        }
        if (DicCache.ContainsKey(id))
        {
            return DicCache[id];
        }
        // An unknown ID logs an error and returns a blank row with default fields, not null, so
        // callers get zeros and null strings.
        Debug.LogError("Can't get AttachEvents meta info with ID: " + id);
        return new AttachEventsInfo();
    }
}
[Serializable]
public class AttachEventsInfo
{
    /// <summary>
    /// 事件ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 等级
    /// </summary>
    public int PlayerLevel;
    /// <summary>
    /// 类型 1-说服型,2-冲突型,3-解决型
    /// </summary>
    public int EventType;
    /// <summary>
    ///  标题
    /// </summary>
    public string Title;
    /// <summary>
    /// 弹窗说明文字 
    /// </summary>
    public string Content;
    /// <summary>
    /// 不选否选项 消耗属性
    /// </summary>
    public int CostPropertyType;
    /// <summary>
    /// 不选否选项 
    /// </summary>
    public int CostPropertyValue;
    /// <summary>
    /// 不选否选项 
    /// </summary>
    public int GetPropertyType;
    /// <summary>
    /// 不选否选项 最小属性加成
    /// </summary>
    public int GetPropertyMinValue;
    /// <summary>
    /// 不选否选项 最大属性加成
    /// </summary>
    public int GetPropertyMaxValue;
    /// <summary>
    /// 广告获取值百分比
    /// </summary>
    public int ADRate;
    /// <summary>
    /// 是否广告收费
    /// </summary>
    public int IsADCost;
    /// <summary>
    /// 广告按钮文字
    /// </summary>
    public string ButtonADText;
    /// <summary>
    /// 否选项 按钮文字
    /// </summary>
    public string ButtonText;

    /// <summary>
    /// 复制
    /// </summary>
    public AttachEventsInfo Clone()
    {
        // Copies field by field; the strings are shared, which is harmless because they are
        // immutable.
        return new AttachEventsInfo
        {
            ID = ID,
            PlayerLevel = PlayerLevel,
            EventType = EventType,
            Title = Title,
            Content = Content,
            CostPropertyType = CostPropertyType,
            CostPropertyValue = CostPropertyValue,
            GetPropertyType = GetPropertyType,
            GetPropertyMinValue = GetPropertyMinValue,
            GetPropertyMaxValue = GetPropertyMaxValue,
            ADRate = ADRate,
            IsADCost = IsADCost,
            ButtonADText = ButtonADText,
            ButtonText = ButtonText,
        };
    }
}
