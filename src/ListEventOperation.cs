/*
 * One list row for an event's content. It fills its icon, title and button label from the cached
 * event table, and its button opens the event chat page. Its done-notification handler marks the
 * matching row as handled.
 */
using Coffee.UIEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ListEventOperation : MonoBehaviour
{
    public GameObject Icon;
    public TMP_Text Info;
    public TMP_Text ButtonName;
    public GameObject ButtonAction;
    public GameObject BgImg;
    public EventContentInfo eventContentInfo;
    public int randomValue;

    public void Init(int eventContentID)
    {
        // The lookup runs before the listener is added, so a failed lookup leaves no listener to
        // remove in OnDestroy.
        eventContentInfo = TEventContent.Instance.DicCache[eventContentID];

        SingletonUnity<NotificationManager>.Instance.AddListener<int>("EVENT_DONE", EventDone);
        // The icon comes from the event record's Icon key, looked up among the UI sprites.
        Icon.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(eventContentInfo.Icon);
        Info.text = eventContentInfo.Title;

        ButtonName.text = eventContentInfo.ButtonString;
    }


    /// <summary>
    /// Reads the UIShiny component from the button object, so that object must carry one.
    /// </summary>
    void DisableUIShiny()
    {
        ButtonAction.GetComponent<UIShiny>().enabled = false;
    }

    public void EnableUIShiny()
    {
        ButtonAction.GetComponent<UIShiny>().enabled = true;
    }

    /// <summary>
    /// Both logs fire for matching rows; only the first fires for others. A matching row shows the
    /// handled label, disables its button and turns off the shine effect.
    /// </summary>
    private void EventDone(int eventContentID)
    {
        Debug.Log("===EventDone===" + eventContentID);
        if (eventContentInfo.ID == eventContentID)
        {
            Debug.Log("===EventDone2===");
            ButtonName.text = "已处理";
            ButtonAction.GetComponent<Button>().interactable = false;
            DisableUIShiny();
        }
    }

    public void ButtonClick()
    {
        if (eventContentInfo == null)
        {
            return;
        }

        SingletonUnity<UIManager>.Instance.SwitchPage("Page_Chat_Event", eventContentInfo.ID);
    }

    private void OnDestroy()
    {
        try
        {
            // Any exception from the removal is swallowed so destruction continues.
            SingletonUnity<NotificationManager>.Instance.RemoveListener<int>("EVENT_DONE", EventDone);
        }
        catch
        {
        }
    }
}
