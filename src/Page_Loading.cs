/*
 * Runs a loading screen that loads GameSceneManager.TargetScene asynchronously while holding
 * activation back, then moves a progress bar up by at most one percent per frame until it reaches
 * 100 and lets the scene activate. Start launches the load coroutine, which also starts looping
 * DOTween decorations. Update reads the operation each frame and, on completion, records the
 * current scene, clears all tweens and broadcasts SCENE_CHANGE. The privacy and service panels are
 * switched by separate button handlers, and accepting the privacy text stores a flag in
 * PlayerPrefs.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Page_Loading : MonoBehaviour
{
    public Slider image_progress;
    public TMP_Text text_progress;

    public TMP_Text text_tip;
    public Image img_icon;
    public TMP_Text text_tishi;
    public GameObject test_layer;
    public GameObject panel_warn;
    public GameObject privacy_panel;
    public GameObject privacy_scrollView;
    public GameObject service_scrollView;

    public static bool IsBeginGame = true;
    /// <summary>
    /// Displayed percent from 0 to 100; it trails the real progress and climbs one step per frame.
    /// </summary>
    int currProgress = 0;
    /// <summary>
    /// Null before the load starts and again after activation, which makes Update return at once in
    /// both phases.
    /// </summary>
    AsyncOperation async;
    [Header("动画")]
    [SerializeField] public Image glowingLights; // 灯光
    public Image leftTriangle;//左侧三角箭头
    public Image rightTriangle;//右侧三角箭头

    //加载时间
    private System.DateTime beginLoadTime;
    private System.DateTime beginNetTime;

    void Start()
    {
        // 启动加载场景
        Begin();
    }

    //同意隐私跳转界面
    public void AcceptPrivacy()
    {
        // The value YES under PRIVACY_CHINA is the consent flag; Save writes it to disk now
        // instead of waiting for a normal quit.
        PlayerPrefs.SetString("PRIVACY_CHINA", "YES");
        PlayerPrefs.Save();
        privacy_panel.SetActive(false);
        privacy_scrollView.SetActive(false);
        service_scrollView.SetActive(false);           
    }

    private string[] tips =
        {"秘籍：XXXXXXXXXX", "222222222222", "33333333333", "44444444444", "55555555555"};

    public void Begin()
    {
        StartCoroutine(LoadAsync());
    }

    public void OnClick_warn_ok()
    {
        // Application.Quit has no effect when running inside the Unity Editor.
        Application.Quit();
    }

    IEnumerator LoadAsync()
    {
        // 获得目标场景的信息
        GameSceneManager.TargetScene.ToString();
        // 记录开始加载游戏的时间
        beginLoadTime = System.DateTime.Now;
        // 播放动画
        PlayAnimation();
        // 开始加载目标场景
        async =
            SceneManager.LoadSceneAsync(GameSceneManager.TargetScene.ToString());
        Debug.Log("go Scene");
        // 目标场景加载好之后不需要马上实例化，这样我们可以假装场景正在加载，其实是异步的，以最大限度打消来自用户的焦虑
        async.allowSceneActivation = false;
        // With activation held back, Unity stops the operation's progress at 0.9 and does not
        // finish it, so this yield waits until Update sets allowSceneActivation.
        yield return async;
    }

    void Update()
    {
        if (async == null)
        {
            return;
        }

        int tempProgress;
        // Because progress stalls at 0.9 while activation is held, 0.9 counts as fully loaded; for
        // example 0.45 gives 45, and 0.9 gives 100.
        if (async.progress < .9f)
        {
            tempProgress = (int) (async.progress * 100);
        }
        else
        {
            tempProgress = 100;
        }

        // One step per frame means the bar needs at least 100 frames to reach 100, even when the
        // scene loads instantly.
        if (currProgress < tempProgress)
        {
            currProgress++;
            text_progress.text = "加载中……" + currProgress.ToString() + "%";
        }

        image_progress.value = currProgress;


        // This block runs once, on the frame the bar reaches 100: dropping the operation stops
        // the updates that follow until the scene switches.
        if (currProgress == 100)
        {
            // 标记已经完成加载必须的任务了，同时请求实例化目标场景
            Debug.Log("加载完毕...");
            // Setting this lets the held operation finish, and the scene switches once Unity
            // completes the activation.
            async.allowSceneActivation = true;
            GameSceneManager.CurrentScene = GameSceneManager.TargetScene;
            //取消dotween播放
            DOTween.Clear(true);
            //进入游戏
            NotificationManager.Instance.Broadcast("SCENE_CHANGE");

            System.TimeSpan loadDuration = System.DateTime.Now - beginLoadTime;
            beginNetTime += loadDuration;
            async = null;
        }
    }

    //显示服务协议
    public void ShowService()
    {

        // Only one of the three privacy views is visible at a time: this and ShowPrivacy swap the
        // panel for a scroll view, and CloseScrollView brings the panel back.
        privacy_panel.SetActive(false);
        privacy_scrollView.SetActive(false);
        service_scrollView.SetActive(true);
    }

    public void ShowPrivacy()
    {
        privacy_panel.SetActive(false);
        privacy_scrollView.SetActive(true);
        service_scrollView.SetActive(false);
    }

    //关闭
    public void CloseScrollView()
    {
        privacy_scrollView.SetActive(false);
        service_scrollView.SetActive(false);
        privacy_panel.SetActive(true);
    }

    // 播放动画
    void PlayAnimation()
    {
        // 灯光
        glowingLights.transform.DOLocalRotate(new Vector3(0, 0, 360), 10f, RotateMode.FastBeyond360).SetLoops(-1)
            .SetEase(Ease.Linear);
        // 左侧三角箭头
        leftTriangle.rectTransform.DOMoveY(leftTriangle.rectTransform.position.y - 70, 1.6f).SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutSine);
        // 右侧三角箭头
        rightTriangle.rectTransform.DOMoveY(rightTriangle.rectTransform.position.y + 70, 1.6f).SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutSine);
    }
}
