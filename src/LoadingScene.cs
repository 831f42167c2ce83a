/*
 * Boots the game from the loading scene. It disables Unity Analytics and performance reporting,
 * spawns the shared global prefab once and starts GameManager once, then in Start it plays music,
 * loads tables and initializes GameData.
 */
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{

    public static bool isInit = false;

    public GameObject Global_prefab;

    void Awake()
    {
        //禁用Unity统计
        Analytics.enabled = false;
        Analytics.deviceStatsEnabled = false;
        Analytics.initializeOnStartup = false;
        Analytics.limitUserTracking = false;
        PerformanceReporting.enabled = false;
        // GameGlobal.IsLoadGlobal is shared with the other scenes, so only the first scene loaded
        // creates the persistent global object.
        if(GameGlobal.IsLoadGlobal ==false)
        {
            GameObject GlobalObject = GameObject.Instantiate(Global_prefab, transform.position, transform.rotation);
            GameGlobal.IsLoadGlobal = true;
            DontDestroyOnLoad(GlobalObject.transform.gameObject);
           
        }
        if(isInit == false)
        {
            Init();
            isInit = true;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
   
    void Init()
    {

        GameManager.Instance.Init(); 
    }
  
    void Start()
    {
     
        SoundManager.Instance.DoPlayBgMusic();
        // Start runs after every Awake in the scene, so the setup in Awake comes before table
        // loading.
        GameTableManager.Instance.Init();
        GameData.Init();
    
    }

}
