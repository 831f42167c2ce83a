/*
 * Drives a settings page that also holds debug controls. Open restores the sound and music slider
 * positions from PlayerPrefs into GameData and resets every level toggle. SaveSoundVolume and
 * SaveMusicVolume write a slider back to storage, give GameData a tenth of its value and swap the
 * on/off icons. Level toggles call JobLevelChanged, while ButtonClick reads three text inputs to
 * fire an attach event, jump to a question or broadcast a money change, then closes the page.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Page_Setting : BasePage
{
    /// <summary>
    /// 声音ON
    /// </summary>
    public GameObject SoundOn;

    /// <summary>
    /// 声音OFF
    /// </summary>
    public GameObject SoundOff;

    /// <summary>
    /// 音乐ON
    /// </summary>
    public GameObject MusicOn;

    /// <summary>
    /// 音乐OFF
    /// </summary>
    public GameObject MusicOff;

    /// <summary>
    /// 等级列表
    /// </summary>
    public List<Toggle> ToggeList;

    /// <summary>
    /// 指定题库ID
    /// </summary>
    public TMP_InputField tikuId;
    /// <summary>
    /// 指定attach
    /// </summary>
    public TMP_InputField attachInput;
    /// <summary>
    /// 指定金钱数量
    /// </summary>
    public TMP_InputField moneyInput;

    /// <summary>
    /// 题库
    /// </summary>
    public ToggleGroup toggleGroup;
    /// <summary>
    /// 通知打开
    /// </summary>
    public GameObject PushNotifyOn;
    /// <summary>
    /// 通知关闭
    /// </summary>
    public GameObject PushNotifyOff;


    /// <summary>
    /// 声音大小滑动条
    /// </summary>
    public Slider SoundSlider;
    /// <summary>
    /// 音乐大小滑动条
    /// </summary>
    public Slider MusicSlider;

    public void Awake()
    {
        // Clears every toggle in the group on startup; the true argument sends each toggle's
        // value-changed callback as it turns off.
        toggleGroup.SetAllTogglesOff(true);
    }

    /// <summary>
    /// 打开时处理
    /// </summary>
    /// <param name="args"></param>
    public override void Open(params object[] args)
    {
        base.Open(args);
        //加载到设置数据
        if (PlayerPrefs.HasKey("PageSetting_SoundVolume"))
        {
            // The stored value is the raw slider position, the same form the Save methods write,
            // and GameData gets a tenth of it, so a slider at 7 gives a volume of 0.7; music below
            // is scaled the same way.
            var sound = SaveDataLocal.LoadData_float("PageSetting_SoundVolume", 0f);
            SoundSlider.value = sound;
            GameData.SoundVolume = sound / 10f;
            Debug.Log("====Load sound volume====" + sound.ToString());
        }

        if (PlayerPrefs.HasKey("PageSetting_MusicVolume"))
        {
            var music = SaveDataLocal.LoadData_float("PageSetting_MusicVolume", 0f);
            MusicSlider.value = music;
            GameData.MusicVolume = music / 10f;
        }

        // Each open leaves no level selected and all toggles clickable, so picking a level is an
        // off-to-on change that JobLevelChanged accepts.
        foreach (var item in ToggeList)
        {
            item.isOn = false;
            item.interactable = true;
        }
    }

    /// <summary>
    /// 保存当前的值
    /// </summary>
    public void SaveSoundVolume()
    {
        SaveDataLocal.SaveData_float("PageSetting_SoundVolume", SoundSlider.value);
        GameData.SoundVolume = SoundSlider.value / 10;
        // A slider at exactly zero counts as muted and shows the off icon; any other value shows
        // the on icon.
        if (SoundSlider.value == 0)
        {
            //关闭声音
            SoundOff.SetActive(true);
            SoundOn.SetActive(false);
        }
        else
        {
            SoundOff.SetActive(false);
            SoundOn.SetActive(true);
        }
        Debug.Log("====Save sound volume====" + GameData.SoundVolume.ToString());
    }

    /// <summary>
    /// 设置当前的值
    /// </summary>
    public void SaveMusicVolume()
    {
        // Mirrors SaveSoundVolume: the raw value is stored, a tenth goes to GameData, and zero
        // shows the off icon.
        SaveDataLocal.SaveData_float("PageSetting_MusicVolume", MusicSlider.value);
        GameData.MusicVolume = MusicSlider.value / 10;
        if (MusicSlider.value == 0)
        {
            MusicOff.SetActive(true);
            MusicOn.SetActive(false);
        }
        else
        {
            MusicOff.SetActive(false);
            MusicOn.SetActive(true);
        }
    }

    /// <summary>
    /// 改变职位等级
    /// </summary>
    /// <param name="newLevel"></param>
    public void JobLevelChanged(int newLevel)
    {
        // The toggle for level N sits at index N-1, so level 1 is element 0, and a level outside
        // the list's range throws. Checking isOn ignores the call made when a toggle turns off.
        if(ToggeList[newLevel-1].isOn)
        {
            Debug.Log("==JobLevelChanged==" + newLevel.ToString());
            GameData.LevelUp(newLevel, true, 0, 0);
        }    
    }

    /// <summary>
    /// 应用输入的调试数据并关闭
    /// </summary>
    public void ButtonClick()
    {
        // Only an integer id found in the attach cache is broadcast; a non-number is logged and an
        // unknown number is dropped without a message.
        var s = attachInput.text;
        if(!string.IsNullOrEmpty(s))
        {
            Debug.Log("==s====" + s);
            int attachId = 0;
            if (int.TryParse(s, out attachId))
            {
                Debug.Log("==attachId====" + attachId.ToString());
                if (TAttachEvents.Instance.DicCache.ContainsKey(attachId))
                {
                    Debug.Log("==attachId====" + attachId.ToString());
                    NotificationManager.Instance.Broadcast<int>("SHOOT_ATTACHEVENT_ID", attachId);
                }
            }
            else
            {
                Debug.Log("==TryParse attachId===Failed=");
            }
        }
        // Blank or whitespace-only text skips the question jump.
        if (tikuId.text.Trim() != string.Empty)
        {
            int eventContentId = 0;
            string idText = tikuId.text.Trim();
            if (int.TryParse(idText, out eventContentId))
            {
                //判断是否存在题目ID
                // Only the work levels' events (level 3 on) can be jumped to; a job-hunt event's
                // number is skipped as an unknown one is.
                if (TEventContent.Instance.DicCache.ContainsKey(eventContentId) && TEventContent.Instance.DicCache[eventContentId].PlayerLevel > 2)
                {
                    EventContentInfo info = TEventContent.Instance.DicCache[eventContentId];
                    int index = 0;
                    // Finds where the event's ID sits in its level's event list; if it is absent
                    // the index stays 0.
                    for (int i=0,n= GameData.DicEventContent[info.PlayerLevel].Count; i < n; i++)
                    {
                        if (GameData.DicEventContent[info.PlayerLevel][i] == info.ID)
                        {
                            index = i;
                            break;
                        }
                    }
                    // A different level goes through LevelUp with the stored level minus 2, e.g.
                    // PlayerLevel 4 passes 2 with the found index; on the current level only the
                    // event index moves.
                    if (info.PlayerLevel != GameData.Level)
                        GameData.LevelUp(info.PlayerLevel - 2, true, index, 0);
                    else
                        GameData.EventContentIndex = index;
                }
            }
            else
            {
                Debug.Log("==TryParse tikuId===Failed=");
            }
        }
        //指定金钱
        if(moneyInput.text.Trim()!=string.Empty)
        {
            // Any integer parses, a negative one included, and is broadcast as the amount for the
            // money property; other text is ignored without a log.
            int money = 0;
            string moneyText = moneyInput.text.Trim();
            if (int.TryParse(moneyText, out money))
            {
                //获取金钱
                NotificationManager.Instance.Broadcast<int, int>("PROPERTY_CHANGED", (int)PropertyType.金钱, money);
            }
        }
        // The page closes whatever the inputs held, even when every field was empty or failed to
        // parse.
        Close();
    }

    /// <summary>
    /// 通知开关
    /// </summary>
    /// <param name="s"></param>
    public void ChangePushNotify(int s)
    {
        // Only 1 shows the off icon; every other value shows the on icon, and nothing is stored.
        if(s==1)
        {
            //关闭
            PushNotifyOn.SetActive(false);
            PushNotifyOff.SetActive(true);
        }
        else
        {
            PushNotifyOn.SetActive(true);
            PushNotifyOff.SetActive(false);
        }
    }
}
