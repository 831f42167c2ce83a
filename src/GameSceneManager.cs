/*
 * Sends every scene change through the loading scene, keeps the requested destination in the
 * static TargetScene, and maps that destination to GameData.CurSceneID.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSceneManager : SingletonUnity<GameSceneManager>
{

    public static ESceneType CurrentScene = ESceneType.LoadingScene;
    public static ESceneType TargetScene = ESceneType.MainScene;

    void Start () {
	
	}
	
	
	void Update () {
	
	}

    public void ToChangeScene(ESceneType target)
    {
        Page_Loading.IsBeginGame = false;
        CurrentScene = ESceneType.LoadingScene;
        TargetScene =  target;
        // Scene names must match the enum names, and LoadScene finishes on a later frame, so
        // CurSceneID is set first.
        SceneManager.LoadScene(ESceneType.LoadingScene.ToString());
        if(TargetScene == ESceneType.MainScene)
        {
            GameData.CurSceneID = 0;
        }
        else if (TargetScene == ESceneType.SubScene)
        {
            GameData.CurSceneID = 1;
        }
        
    }
  
     
}
