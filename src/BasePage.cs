/*
 * Base for UI pages: it shows and hides the root object, runs one-shot open and close callbacks,
 * and keeps the GameGlobal.ActivePageNum and UIManager.FrontPageActionNum counters. Popups scale
 * in and out with tweens and run their callbacks when the tween completes, while other pages run
 * them at once. The pages that override Open call base.Open before filling in their contents. Each
 * callback is cleared after it runs, so it must be set again before the next open or close.
 */
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 页面基类：
/// 负责页面的打开及关闭，可以控制页面打开及关闭后的回调，具有弹窗动画
/// </summary>
public class BasePage : MonoBehaviour
{
    //页面名字
    public bool IsMainUI;
    public string PageName;
    public bool IsPopup;
    [HideInInspector]
    public bool isPlayAni;
    bool isHiding;

    public Action Callback_open;
    public Action Callback_close;

    [HideInInspector]
    public PageWrap root;
    public EPageLayer PageLayer; //页面层级关系

    void Start()
    {
    }

    public virtual void RefreshOrder()
    {
    }

    /// <summary>
    /// 外部可调用的重写函数
    /// </summary>
    /// <param name="args">Arguments.</param>
    public virtual void Open(params object[] args)
    {
        // Opening a page that is already active does nothing, so the counters are never raised
        // twice for one open.
        if (!root.gameObject.activeSelf)
        {
            root.gameObject.SetActive(true);

            if (IsPopup)
                PlayOpenAni();
            else if (Callback_open != null)
            {
                Callback_open();
                // Cleared after use, so a callback fires for one open only.
                Callback_open = null;
            }

            // ActivePageNum and FrontPageActionNum have to stay paired with Close. A popup
            // decrements ActivePageNum when its hide animation ends, other pages in Close.
            GameGlobal.ActivePageNum = GameGlobal.ActivePageNum + 1;
            if (PageLayer == EPageLayer.front)
                SingletonUnity<UIManager>.Instance.FrontPageActionNum = SingletonUnity<UIManager>.Instance.FrontPageActionNum + 1;
        }
    }

    /// <summary>
    /// 外部可调用的重写函数
    /// </summary>
    public virtual void Close()
    {
        // A popup whose hide animation is already running is closing: a second Close does nothing.
        if (root.gameObject.activeSelf && !isHiding)
        {
            if (IsPopup)
                PlayHideAni();
            else
            {
                root.gameObject.SetActive(false);
                GameGlobal.ActivePageNum = GameGlobal.ActivePageNum - 1;

                if (Callback_close != null)
                {
                    Callback_close();
                    Callback_close = null;
                }
            }
            // The front counter drops at once, even for a popup whose hide animation is still
            // running.
            if (PageLayer == EPageLayer.front)
                SingletonUnity<UIManager>.Instance.FrontPageActionNum = SingletonUnity<UIManager>.Instance.FrontPageActionNum - 1;
        }
    }

    /// <summary>
    /// 外部 UI 按钮触发的功能点击事件可以添加重写该函数
    /// </summary>
    public virtual void OnClickClose()
    {
        //播放音效
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        Close();
    }

    /// <summary>
    /// 播放打开动画：主要用于弹窗弹出的过程动画
    /// </summary>
    void PlayOpenAni()
    {
        isPlayAni = true;
        // Starts at 0.1 scale and eases with an overshoot to 1 over 0.3s; SetUpdate(true) runs the
        // tween on unscaled time, so it still plays while Time.timeScale is 0.
        transform.localScale = new Vector3(0.1f, 0.1f, 1);
        transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
        {
            isPlayAni = false;
            if (Callback_open != null)
            {
                Callback_open();
                Callback_open = null;
            }
        });
    }

    /// <summary>
    /// 播放隐藏动画：主要用于弹窗消失的过程动画
    /// </summary>
    void PlayHideAni()
    {
        isPlayAni = true;
        // The root stays active during the tween, so isHiding is what makes Close ignore repeat
        // calls until OnComplete clears it.
        isHiding = true;
        transform.DOScale(0.1f, 0.3f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
        {
            isPlayAni = false;
            isHiding = false;
            root.gameObject.SetActive(false);
            GameGlobal.ActivePageNum = GameGlobal.ActivePageNum - 1;
            if (Callback_close != null)
            {
                Callback_close();
                Callback_close = null;
            }
        });

        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.tan);
    }
}
