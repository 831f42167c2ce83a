/*
 * Shows a result popup that hides its ad panel on Open, then after half a second reveals it and
 * scales it from 0.1 to full size over 0.5 seconds; Continue switches to the chat page with
 * argument 2 and closes this page.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Page_Result : BasePage
{
    /// <summary>
    /// 广告界面
    /// </summary>
    public GameObject AdNode;

    public override void Open(params object[] args)
    {
        base.Open(args);
        Init();
        StartCoroutine(ShowAdNode());
    }


    public void Init()
    {
        AdNode.SetActive(false);
    }

    public override void Close()
    {
        base.Close();
    }

    public void Continue()
    {
        SingletonUnity<UIManager>.Instance.SwitchPage(PageConfig.PAGE_CHAT, 2);
        Close();
    }


    private IEnumerator ShowAdNode()
    {
        yield return new WaitForSeconds(0.5f);
        AdNode.SetActive(true);
        AdNode.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        AdNode.transform.DOScale(1f, 0.5f);
    }
}
