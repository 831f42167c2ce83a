/// <summary>
/// Gathers UI page identifiers as string constants, so each page's name is spelled in one place.
/// Most values use the Page_ prefix and echo the constant's name, but not all: PAGE_ATTACHEVENT
/// holds "Page_SubEventPopUp", so anything matching pages must compare values, not constant names.
/// </summary>
public class PageConfig
{
    /// <summary>
    /// Loading page id, the only value here without the Page_ prefix, with its words in reversed
    /// order.
    /// </summary>
    public const string PAGE_LOADING = "LoadingPage";

    //基础 Page
    public const string PAGE_MESSAGE_BOX = "Page_messageBox";//提示框
    //聊天沟通
    public const string PAGE_CHAT = "Page_Chat";
    //结算
    public const string PAGE_RESULT = "Page_Result";
    //选择角色
    public const string PAGE_PICKROLE = "Page_PickRole";
    //主界面
    public const string PAGE_MAIN = "Page_Main";
    //公司详情-看公司的信息
    public const string PAGE_COMPANYHIREINFO = "Page_CompanyHireInfo";
    //公司详情-公司给玩家的信息
    public const string PAGE_COMPANYOFFERINFO = "Page_CompanyOfferInfo";
    //创建角色
    public const string PAGE_CREATECHARACTER = "Page_CreateCharacter";

    /// <summary>
    /// Recruitment page id, listed just before the job-hunt pages for resume submission, interview
    /// chat and received offers.
    /// </summary>
    public const string PAGE_RECRUITMENT = "Page_Recruitment";
    //投递简历
    public const string PAGE_SUBMITRESUME = "Page_SubmitResume";
    //投递成功，和HR聊天
    public const string PAGE_CHAT_INTERVIEW = "Page_Chat_Interview";
    //收到offer
    public const string PAGE_RECEIVEOFFER = "Page_ReceiveOffer";
    //晋升成功
    public const string PAGE_PROMOTIONSUCCESS = "Page_PromotionSuccess";
    //晋升失败
    public const string PAGE_PROMOTIONFAILED = "Page_PromotionFailed";
    //事件聊天
    public const string PAGE_CHAT_EVENT = "Page_Chat_Event";
    //工作环节随机事件
    public const string PAGE_WORKEVENT = "Page_WorkEvent";
    //未收到offer失败
    public const string PAGE_NOOFFERGAMEOVER = "Page_NoOfferGameOver";
    //排行榜
    public const string PAGE_RANK = "Page_Rank";

    //本地刷新触发子事件弹窗
    public const string PAGE_ATTACHEVENT = "Page_SubEventPopUp";
    //设置
    public const string PAGE_SETTINGS = "Page_Settings";
    //自定义 Alert

    public const string PAGE_ALERT = "Page_Alert";
    
    //通关页面
    public const string PAGE_GAMEVICTORY = "Page_GameVictory";
}
