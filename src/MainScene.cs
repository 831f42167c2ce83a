/*
 * Entry for the main scene: it exposes itself through the static Instance and records the current
 * scene. It then makes sure the global prefab exists, calls GameManager.Init and opens the first
 * page based on saved progress.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MainScene : MonoBehaviour
{
    public static MainScene Instance;
    public GameObject Global_prefab;
    bool isHandleOffline = false;
    void Awake()
    {
        Instance = this;
        GameSceneManager.CurrentScene = ESceneType.MainScene;

        Debug.Log("MainScene Awake!");
        if (GameGlobal.IsLoadGlobal == false)
        {
            GameObject GlobalObject = GameObject.Instantiate(Global_prefab, transform.position, transform.rotation);
            GameGlobal.IsLoadGlobal = true;
            DontDestroyOnLoad(GlobalObject.transform.gameObject);
        }
        Init();

        Enter();
    }
    void Init()
    {

        // GameManager.Init has its own static IsInit guard, so this call does nothing after the
        // first scene has run it.
        GameManager.Instance.Init();
    }

    public void OnSwitchLanguage(SystemLanguage language)
    {
     
    }



    public void Enter()
    {
        // Order matters here: LevelProgress 0 opens character creation whatever Level is.
        // Otherwise Level 3 opens Page_WorkEvent and Level 2 opens Page_Recruitment.
        if(GameData.LevelProgress == 0)
        {
            UIManager.Instance.SwitchPage("Page_CreateCharacter");
            return;
        }
        if(GameData.Level > 2)
        {
            UIManager.Instance.SwitchPage("Page_WorkEvent");
            return;
        }
       

        UIManager.Instance.SwitchPage("Page_Recruitment");




    }

    public void StartChallenge()
    {
    }
    void Start()
    {
        SoundManager.Instance.DoPlayBgMusic();
    }
    void Update()
    {

    }

    public void OnApplicationFocus(bool focus)
    {
    }
}
