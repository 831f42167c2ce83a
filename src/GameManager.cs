/*
 * Sets up the LGSDKCore SDK and the ad video manager once per process. It forwards on-screen
 * message requests as named broadcasts through NotificationManager, pauses and resumes play
 * through Time.timeScale, and sends analytics events to the SDK as JSON strings. Two flags guard
 * setup: the static IsInit inside Init, and LoadingScene.isInit, which Awake and the focus handler
 * check before calling Init and then set. Losing focus sets IsBack, and once it is set, every
 * later focus gain resumes music, sound and time scale and hides the UI mask.
 */
using System;
using System.Collections.Generic;
using ByteDance.Union;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
//暴露给平台SDK的回调接口
public class GameManager : SingletonUnity<GameManager>
{
    /// <summary>
    /// Concrete subclasses of generic UnityEvent types, marked Serializable so Unity can store them
    /// as fields and show them in the Inspector.
    /// </summary>
    [Serializable]
    public class IntStringUnityEvent : UnityEvent<int, string>
    {
    }
    [Serializable]
    public class BoolUnityEvent : UnityEvent<bool>
    {
    }

    [Serializable]
    public class BoolRealNameRewardUnityEvent : UnityEvent<bool, LGRealNameRewardInfo>
    {
    }
    [Serializable]
    public class BoolBoolUnityEvent : UnityEvent<bool,bool>
    {
    }



    public static SceneData CurSceneData;
    public static bool IsInit = false;
    public static bool IsBack = false;
    public bool IsHandleOffline = false;
    public float time = 0;
    float time_unload = 0;
    public string lastTime;
    public void Init() //初始化
    {
        // IsInit is static and is set before the SDK call, so calls from any scene after the first
        // return at once, even when SDK setup later reports failure.
        if (!IsInit)
        {
            IsInit = true;
            // Both callbacks only log, and the ad manager below starts right away rather than
            // waiting for the success callback.
            LGSDKCore.Init(lgInitSuccessInfo =>
            {
                Debug.Log($"deviceID = {lgInitSuccessInfo.DeviceID}--installID =  {lgInitSuccessInfo.InstallID}--ssID = {lgInitSuccessInfo.SsID}--userUniqueID={lgInitSuccessInfo.UserUniqueID}");
            }, (errorCode, errorMessage) =>
            {
                Debug.Log(string.Format("Init Fail errCode = {0}, errMessage = {1}", errorCode, errorMessage));
            });
            ADVideoManager.Instance.Init();
        }
    }

    void Awake()
    {
        if(!LoadingScene.isInit)
        {
            Init();
            LoadingScene.isInit = true;
        }
      
    }
    void Start()
    {
        Debug.Log("=========永不休眠=========");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    public void HandleAndroidBack()
    {
      
    }
    public void Enter_HandleOfflineTime()
    {

       
    }
   public void Enter()
    {
        
    }
    public void PlayFlyMsg(string msg,float delay)
    {
        NotificationManager.Instance.Broadcast("SHOW_FLY_MSG_WITH_DELAY", msg,delay);
    }
    public void ShowMessageBox(params object[] args)
    {
        NotificationManager.Instance.Broadcast("SHOW_MESSAGE_BOX",args);
    }
    public void ShowVDMessageBox(params object[] args)
    {
        NotificationManager.Instance.Broadcast("SHOW_VD_MESSAGE_BOX",args);
    }
    public void PlayMoveMsg(string msg)
    {
        NotificationManager.Instance.Broadcast("PLAY_MOVE_MSG",msg);
    }
    public static void PauseGame()
    {
        Time.timeScale = 0;
    }
    public static void GoonGame()
    {
        Time.timeScale = 1;
    }

    public static void ReportRegister()
    {
        TrackEvent("Register");
        // The date is stored with DateTime.ToString in the current culture and read back by
        // InitLoginDayIndex with DateTime.TryParse.
        SaveDataLocal.SaveData_string("OfficeSmater_registDate", DateTime.Now.ToString());
    }

    public static void ReportPuchase()
    {
      
    }

    static int dayIndex;
    public static int DayIndex
    {
        get
        {
            return GameManager.dayIndex;
        }
        set
        {
            GameManager.dayIndex = value;
        }
    }

    /// <summary>
    /// Counts calendar days, not 24-hour spans: registering late one evening and checking early the
    /// next morning gives DayIndex 1. A missing saved date, or one that fails to parse, gives 0.
    /// </summary>
    void InitLoginDayIndex()
    {
        string registDateString = SaveDataLocal.LoadData_string("OfficeSmater_registDate", "");
        if(string.IsNullOrEmpty(registDateString))
        {
            DayIndex = 0;
            return;
        }
        DateTime registDate = DateTime.Now; 
        if(DateTime.TryParse(registDateString, out registDate)){
            DateTime now = DateTime.Now;
            now=now.Date;    //获取时间的日期部分（去掉具体到时分秒）
            DayIndex = now.Subtract(registDate.Date).Days;
            return;
        }
        DayIndex = 0;
    }

    public static void TrackEvent(string eventName)
    {
        LGSDKCore.AppLogService.OnEventV3(eventName, "");
    }
    public static void TrackEvent(string eventName,Dictionary<string,object> dic)
    {
        // The dictionary becomes a JSON object string, while the overload above sends an empty
        // string instead.
        LGSDKCore.AppLogService.OnEventV3(eventName, JsonConvert.SerializeObject(dic));
    }
    public void OnApplicationQuit()
    {
         GameData.ListEvent = GameData.ListEvent; 
         GameData.ListEventStatus = GameData.ListEventStatus;
    }


    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // IsBack is never cleared in this class, so after the first loss of focus each regain
            // runs the resume steps.
            if (IsBack)
            {
                if (!LoadingScene.isInit)
                {
                    Init();
                    LoadingScene.isInit = true;
                }

                if(SingletonUnity<SoundManager>.Instance != null)
                {
                    SingletonUnity<SoundManager>.Instance.GoonMusic();
                    SingletonUnity<SoundManager>.Instance.GoonSound();
                }
                GoonGame();
                
                if (UIManager.Instance != null)
                {
                    UIManager.Instance.CloseMask();
                }
            }
        }
        else
        {
            try
            {
                IsBack = true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
    }
}
