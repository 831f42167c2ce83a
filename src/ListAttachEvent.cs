/*
 * One list row for an attached event. It shows the event's title from the cached table and a
 * "process" button that opens the sub-event popup. It listens for the done notification to mark
 * itself handled, and stops listening when destroyed.
 */
using Coffee.UIEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ListAttachEvent : MonoBehaviour
{
    public GameObject Icon;
    public TMP_Text Info;
    public TMP_Text ButtonName;
    public GameObject ButtonAction;
    public GameObject BgImg;
    public AttachEventsInfo attachEventInfo;
    public int randomValue;

    public void Init(int attachEventID)
    {
        // The ID must be a key in the cached table, and Init must run before ButtonClick can open
        // anything.
        attachEventInfo = TAttachEvents.Instance.DicCache[attachEventID];

        SingletonUnity<NotificationManager>.Instance.AddListener<int>("ATTACHEVENT_DONE", EventDone);
        Info.text = attachEventInfo.Title;
        ButtonName.text = "处理";
    }

    /// <summary>
    /// Every row receives each done notification. Only the row with the matching ID relabels its
    /// button and turns it off.
    /// </summary>
    private void EventDone(int attachEventID)
    {
        if (attachEventInfo.ID == attachEventID)
        {
            ButtonName.text = "已处理";
            ButtonAction.GetComponent<Button>().interactable = false;
        }
    }

    public void ButtonClick()
    {
        if (attachEventInfo == null)
        {
            return;
        }

        SingletonUnity<UIManager>.Instance.SwitchPage("Page_SubEventPopUp", attachEventInfo.ID);
    }

    private void OnDestroy()
    {
        try
        {
            // Any exception from the removal is swallowed so destruction continues.
            SingletonUnity<NotificationManager>.Instance.RemoveListener<int>("ATTACHEVENT_DONE", EventDone);
        }
        catch
        {
        }
    }
}
