/*
 * Fills one list row that may carry an action button. It stores the event option and a random
 * value, then sets the icon, text, frame and button from the strings it is given. A click on the
 * button opens a company page chosen by the option's button type.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class List_Focus : MonoBehaviour
{
    public GameObject Icon;
    public Text Info;
    public TMP_Text ButtonName;
    public GameObject ButtonAction;
    public GameObject BgImg;
    public EventContentOptionInfo optionInfo = null;
    public int randomValue = 0;
    public void Init(string iconName, string info, EventContentOptionInfo opInfo, int rValue, bool isFocus = false, string buttonName = "", string buttonBgName = "")
    {
        optionInfo = opInfo;
        randomValue = rValue;
        // An empty buttonName hides the button, and the label keeps its prefab text.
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
            ButtonAction.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(buttonBgName);
        }
        if (iconName == "")
        {
            Icon.SetActive(false);
        }
        else
        {
            Icon.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(iconName);
        }
        Info.text = info;
        // Only unfocused rows swap to the plain frame sprite; focused rows keep the prefab's
        // sprite.
        if (!isFocus)
        {
            BgImg.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui("ListFrame01_n");
        }
    }

    public void ButtonClick()
    {
        if (optionInfo == null)
        {
            return;
        }

        // Both pages receive the option's event ID and company value, the two args that the
        // company pages' Open reads as popup content ID and company ID. Any other button type does
        // nothing.
        switch ((ButtonType)optionInfo.ButtonType)
        {
            case ButtonType.PopupHireInfoPanel:
                SingletonUnity<UIManager>.Instance.SwitchPage("Page_CompanyHireInfo", optionInfo.ButtonEventID, optionInfo.VarValue);
                // The hire button is hidden after one use, but the offer button stays.
                ButtonAction.SetActive(false);
                break;
            case ButtonType.PopupOfferInfoPanel:
                SingletonUnity<UIManager>.Instance.SwitchPage("Page_CompanyOfferInfo", optionInfo.ButtonEventID, optionInfo.VarValue);
                break;
        }
    }
}
