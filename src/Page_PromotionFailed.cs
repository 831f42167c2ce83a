/*
 * Shown after a failed promotion; opening it tracks an event and plays the breath sound. ViewAD
 * plays a video with ViewADSuccess as its first callback. That callback rolls GameData back to the
 * start of the current level and, after 0.1 s, switches to Page_WorkEvent. GameOver instead resets
 * all GameData and, after the same delay, returns to Page_CreateCharacter.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class Page_PromotionFailed : BasePage
{
    public override void Open(params object[] args)
    {
        base.Open(args);

        Debug.Log("====Page_PromotionFailed=Open====");

        GameManager.TrackEvent("PagePromotionFailedOpen");

        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.breath);
    }

    public void ViewAD()
    {
        SingletonUnity<ADVideoManager>.Instance.ViewVideo(ViewADSuccess, null, "ADPromotionFailed");
    }

    public void ViewADSuccess()
    {
        GameData.BackToCurrentLevelBegin();
        StartCoroutine(SwitchPageBack(0.1f));
    }

    IEnumerator SwitchPageBack(float duration)
    {
        yield return new WaitForSeconds(duration);
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_WorkEvent");
    }

    IEnumerator SwitchPageBackToBeginning(float duration)
    {
        yield return new WaitForSeconds(duration);
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_CreateCharacter");
    }

    public void GameOver()
    {
        GameData.Reset();
        StartCoroutine(SwitchPageBackToBeginning(0.1f));
    }
}
