/*
 * Fills a promotion card from GameData: company name with a suffix, job title, player name, age
 * and avatar sprite, read through the table caches by stored IDs. Open plays the cheer sound,
 * builds the card and tracks an event. Continue returns to Page_WorkEvent with an encouraging line
 * as its argument.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Page_PromotionSuccess : BasePage
{
    public TMP_Text CompanyName;
    public TMP_Text JobTitle;
    public TMP_Text PlayerName;
    public TMP_Text Age;
    public GameObject Head;

    void Awake()
    {
        Debug.Log("====Page_PromotionSuccess=Awake====");
    }

    public override void Open(params object[] args)
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.cheer);

        base.Open(args);

        Debug.Log("====Page_PromotionSuccess=Open====");
        Init();

        GameManager.TrackEvent("PagePromotionSuccessOpen");
    }

    public void Init()
    {
        CompanyName.text = TCompany.Instance.DicCache[GameData.CompanyId].Name + "公司";
        JobTitle.text = TJobType.Instance.DicCache[GameData.JobId].Name;
        PlayerName.text = GameData.PlayerName;

        var startCareerDate = GameData.StartCareerDate;
        var currentDate = GameData.GameCalendar;

        var span = currentDate.Subtract(startCareerDate);
        // Age counts whole 365-day years of game calendar since the career started, using integer
        // division, added to a base of 22. Example: 800 days gives 2, shown as 24.
        int age = span.Days / 365;

        Age.text = (22 + age).ToString();

        //头像显示
        string headPath = TAvatar.Instance.DicCache[GameData.AvatarId].HeadImgName;
        Head.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(headPath);
    }

    public void Continue()
    {
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_WorkEvent", "平复一下激动的心情，继续奋斗吧");
    }
}
