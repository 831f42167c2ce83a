/*
 * Shows a one-off event whose text comes from a cloned TAttachEvents entry picked by the ID passed
 * to Open, then settles it through one of two paths. ButtonClick deducts the cost if there is one
 * and grants a rolled gain. ViewAD deducts the cost only for entries with IsADCost 0, plays an ad
 * video, and on Success grants a rolled gain multiplied by ADRate when it is above 1. Both grants
 * go through NotifyGetWhat, which shows the reward for two seconds and then closes the page.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ADVideoManager;
using static NotificationManager;

// 附加随机事件
public class Page_AttachEvent : BasePage
{
    public Text TitleText;
    public TMP_Text ContentText;
    public TMP_Text ADButtonText;
    public TMP_Text ButtonText;
    public GameObject GetObject;    // 获得属性动画
    public GameObject GetIconProperty;  // 属性图标
    public GameObject GetIconMoney; // 人气图标
    public TMP_Text GetText;

    /// <summary>
    /// Assigned only by Open when it receives exactly one argument, and every handler below reads
    /// it, so Open with an ID must come first.
    /// </summary>
    public AttachEventsInfo attachEventInfo;

    public override void Open(params object[] args)
    {
        Debug.Log($"===Page_AttachEvent====");
        base.Open(args);
		SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
		GameManager.TrackEvent("PageAttachEventOpen");

		if(args.Length == 1) {
            int attachEventID = (int)args[0];
            attachEventInfo = TAttachEvents.Instance.DicCache[attachEventID].Clone();
            TitleText.text = attachEventInfo.Title;
            ContentText.text = attachEventInfo.Content;
            ADButtonText.text = attachEventInfo.ButtonADText;
            ButtonText.text = attachEventInfo.ButtonText;
        }
    }

    //   广告
    public void ViewAD() {
        // 非广告僚机，并且有花费属性，则先执行消耗
		if(attachEventInfo.IsADCost == 0 && attachEventInfo.CostPropertyValue > 0) {
            // The cost is broadcast as a negative delta; when IsADCost is nonzero this path
            // deducts nothing.
            SingletonUnity<NotificationManager>.Instance.Broadcast<int, int>("PROPERTY_CHANGED", attachEventInfo.CostPropertyType, -attachEventInfo.CostPropertyValue);
        }

        // The event ID tags the video request, for example ID 7 gives "AttachEvent_7".
        SingletonUnity<ADVideoManager>.Instance.ViewVideo(Success, Failed, "AttachEvent_" + attachEventInfo.ID.ToString());
    }

    private void Success() {
        // 获得属性
        int gain = UnityEngine.Random.Range(attachEventInfo.GetPropertyMinValue, attachEventInfo.GetPropertyMaxValue + 1);
        // 广告翻倍
        if(attachEventInfo.ADRate > 1)   { gain *= attachEventInfo.ADRate; }
        NotifyGetWhat(gain);
        SingletonUnity<NotificationManager>.Instance.Broadcast<int, int>("PROPERTY_CHANGED", attachEventInfo.GetPropertyType, gain);
    }

    private void Failed() {

    }

    //   按钮
    public void ButtonClick() {
        // 需要花费属性
        if(attachEventInfo.CostPropertyValue > 0) {
			SingletonUnity<NotificationManager>.Instance.Broadcast<int, int>("PROPERTY_CHANGED", attachEventInfo.CostPropertyType, -attachEventInfo.CostPropertyValue);
        }
        // 获得属性
        int gain = UnityEngine.Random.Range(attachEventInfo.GetPropertyMinValue, attachEventInfo.GetPropertyMaxValue + 1);
        NotifyGetWhat(gain);
        SingletonUnity<NotificationManager>.Instance.Broadcast<int, int>("PROPERTY_CHANGED", attachEventInfo.GetPropertyType, gain);
    }

    private void NotifyGetWhat(int gain) {
        // ATTACHEVENT_DONE is broadcast before the reward display starts.
        SingletonUnity<NotificationManager>.Instance.Broadcast<int>("ATTACHEVENT_DONE", attachEventInfo.ID);

        // GetPropertyType must match a PropertyType value, otherwise GetName returns null and the
        // label shows only "+gain".
        string nameStr = Enum.GetName(typeof(PropertyType), attachEventInfo.GetPropertyType);
        // For example, type name 金钱 with gain 12 gives the label "金钱+12".
        nameStr = nameStr + "+" + gain.ToString();
        GetText.text = nameStr;
        // 人气 and 金钱 use the money icon, every other type the property icon.
        if(attachEventInfo.GetPropertyType == (int)PropertyType.人气 || attachEventInfo.GetPropertyType == (int)PropertyType.金钱) {
            GetIconMoney.SetActive(true);
            GetIconProperty.SetActive(false);
        }
        else {
            GetIconMoney.SetActive(false);
            GetIconProperty.SetActive(true);
        }
        GetObject.SetActive(true);
        // The sequence holds only an interval, so it acts as a two-second timer that hides the
        // reward and closes the page.
        Sequence s = DOTween.Sequence();
        s.AppendInterval(2.0f);
        s.OnComplete(() => {
            GetObject.SetActive(false);
            Close();
        });
        s.Play();
    }
}
