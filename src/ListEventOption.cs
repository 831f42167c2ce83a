/*
 * One row in a job-hunting option list: a company icon, a text and an action button. The button's
 * type picks which page a click opens: resume submission, first or last interview chat, or the
 * offer page. Six notifications from those flows relabel the button and disable it when their
 * company ID matches the row's option. Init adds all six listeners and OnDestroy removes them.
 */
using Coffee.UIEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ListEventOption : MonoBehaviour
{
    public GameObject Icon;
    public GameObject hiredIcon;
    public GameObject yellowFrame;
    public TMP_Text Info;
    public TMP_Text ButtonName;
    public GameObject ButtonAction;
    public GameObject BgImg;
    public GameObject ButtonObj;
    public EventContentOptionInfo optionInfo;
    /// <summary>
    /// Holds the comId passed to Init and keys the company icon lookup. The notification handlers
    /// match on optionInfo.VarValue instead.
    /// </summary>
    public int randomValue;


    /// <summary>
    /// The company ID is the value passed in as comId.
    /// </summary>
    public int GetComId()
    {
        return randomValue;
    }

    /// <summary>
    /// An empty buttonName hides the button; an empty iconName takes the company icon keyed by
    /// comId.
    /// </summary>
    public void Init(string iconName, string info, EventContentOptionInfo opInfo, int comId,
        bool isFocus = false, string buttonName = "", string buttonBgName = "")
    {
        // Listeners are added on every Init call, so a row initialised twice is registered twice
        // with each notification.
        SingletonUnity<NotificationManager>.Instance.AddListener<int, string>("SEND_RESUME", ChangeButtonName);
        SingletonUnity<NotificationManager>.Instance
            .AddListener<int>("FIRSTINTERVIEW_PASSED", FirstInterviewPassed);
        SingletonUnity<NotificationManager>.Instance
            .AddListener<int>("LASTINTERVIEW_PASSED", LastInterviewPassed);
        SingletonUnity<NotificationManager>.Instance
            .AddListener<int>("INTERVIEW_NOPASSED", InterviewNoPassed);
        SingletonUnity<NotificationManager>.Instance
            .AddListener<int>("INTERVIEW_PASSED", InterviewPassed);
        SingletonUnity<NotificationManager>.Instance
            .AddListener<int>("REJECTOFFER", RejectOffer);

        optionInfo = opInfo;
        randomValue = comId;
        

        // An empty label hides the whole action object, so the notification handlers then change a
        // label that is not shown.
        if (buttonName == "")
        {
            ButtonAction.SetActive(false);
        }
        else
        {
            ButtonName.text = buttonName;
        }

        if (buttonBgName != "")
        {
            ButtonObj.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(buttonBgName);
        }

        if (iconName == "")
        {
            // Throws when comId is not a company ID in the cache.
            iconName = TCompany.Instance.DicCache[randomValue].Icon;
            Icon.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(iconName);
        }
        else
        {
            Icon.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(iconName);
        }

        Info.text = info;

        // Rows that are not focused get the "ListFrame01_n" frame. A focused row keeps the
        // background it already has.
        if (!isFocus)
        {
            BgImg.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui("ListFrame01_n");
        }
    }

    /// <summary>
    /// SEND_RESUME carries the label to show, so the sending page chooses the text. The other
    /// handlers use fixed labels.
    /// </summary>
    private void ChangeButtonName(int comId, string newName)
    {
        if (optionInfo.VarValue == comId)
        {
            ButtonName.text = newName;
            ButtonObj.GetComponent<Button>().interactable = false;
            DisableUIShiny();
        }
    }

    public string GetButtonText()
    {
        return ButtonName.text;
    }

    void DisableUIShiny()
    {
    }

    public void EnableUIShiny()
    {
    }

    #region 初面通过

    /// <summary>
    /// Matching is by optionInfo.VarValue, the same value ButtonClick passes to the pages as their
    /// last ID argument.
    /// </summary>
    private void FirstInterviewPassed(int comId)
    {
        if (optionInfo.VarValue == comId)
        {
            ButtonName.text = "已通过";
            ButtonObj.GetComponent<Button>().interactable = false;
            DisableUIShiny();
        }
    }

    #endregion

    #region 拒绝offer

    private void RejectOffer(int comId)
    {
        try
        {
            // The try block means an exception here, such as optionInfo still null before Init,
            // does not escape the notification call.
            if (optionInfo.VarValue == comId)
            {
                ButtonName.text = "已拒绝";
                Debug.Log("==ComId==" + comId);
                ButtonObj.GetComponent<Button>().interactable = false;

                DisableUIShiny();
            }
        }
        catch
        {
        }
    }

    #endregion

    #region 终面通过

    /// <summary>
    /// Same label and effect as FirstInterviewPassed and InterviewPassed; only the notification
    /// differs.
    /// </summary>
    private void LastInterviewPassed(int comId)
    {
        if (optionInfo.VarValue == comId)
        {
            ButtonName.text = "已通过";
            ButtonObj.GetComponent<Button>().interactable = false;
            DisableUIShiny();
        }
    }

    #endregion

    #region 面试都没通过

    private void InterviewNoPassed(int comId)
    {
        // No code in this class sets interactable back to true, so a row stays disabled once any
        // handler matches.
        if (optionInfo.VarValue == comId)
        {
            ButtonName.text = "未通过";
            ButtonObj.GetComponent<Button>().interactable = false;
            DisableUIShiny();
        }
    }

    #endregion


    #region 面试都通过

    private void InterviewPassed(int comId)
    {
        if (optionInfo.VarValue == comId)
        {
            ButtonName.text = "已通过";
            ButtonObj.GetComponent<Button>().interactable = false;
            DisableUIShiny();
        }
    }

    #endregion

    public void ButtonClick()
    {
        // The click sound plays before the null check, so a row that was never initialised still
        // clicks.
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        if (optionInfo == null)
        {
            return;
        }

        // The stored integer is cast to ButtonType. A value outside these four cases opens
        // nothing.
        switch ((ButtonType)optionInfo.ButtonType)
        {
            case ButtonType.PopupHireInfoPanel:
                SingletonUnity<UIManager>.Instance.SwitchPage("Page_SubmitResume", optionInfo.ButtonEventID,
                    optionInfo.VarValue);

                break;
            case ButtonType.InteractiveFirstReview:
                // Passes the name of the notification this class listens to for a first interview,
                // along with the operation type, event ID and company value.
                SingletonUnity<UIManager>.Instance.SwitchPage("Page_Chat_Interview", optionInfo.PlayerOperationType,
                    optionInfo.ButtonEventID, optionInfo.VarValue, "FIRSTINTERVIEW_PASSED");
                break;
            case ButtonType.InteractiveLastReview:
                SingletonUnity<UIManager>.Instance.SwitchPage("Page_Chat_Interview", optionInfo.PlayerOperationType,
                    optionInfo.ButtonEventID,
                    optionInfo.VarValue, "LASTINTERVIEW_PASSED");

                break;
            case ButtonType.PopupOfferInfoPanel:
                SingletonUnity<UIManager>.Instance.SwitchPage("Page_ReceiveOffer", optionInfo.ButtonEventID,
                    optionInfo.VarValue);
                break;
        }
    }

    private void OnDestroy()
    {
        // All six removals share one try block, so an exception in one leaves the later ones
        // unrun.
        try
        {
            SingletonUnity<NotificationManager>.Instance.RemoveListener<int, string>("SEND_RESUME", ChangeButtonName);
            SingletonUnity<NotificationManager>.Instance
                .RemoveListener<int>("FIRSTINTERVIEW_PASSED", FirstInterviewPassed);
            SingletonUnity<NotificationManager>.Instance
                .RemoveListener<int>("LASTINTERVIEW_PASSED", LastInterviewPassed);
            SingletonUnity<NotificationManager>.Instance
                .RemoveListener<int>("INTERVIEW_NOPASSED", InterviewNoPassed);
            SingletonUnity<NotificationManager>.Instance
                .RemoveListener<int>("INTERVIEW_PASSED", InterviewPassed);
            SingletonUnity<NotificationManager>.Instance
                .RemoveListener<int>("REJECTOFFER", RejectOffer);
        }
        catch
        {
        }
    }
}
