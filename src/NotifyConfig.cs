/*
 * Holds named string keys, one per kind of notification, as constants on one class so senders and
 * receivers can refer to the same text. Each value spells out its own name, so two keys differ
 * exactly where their names differ, and a key seen at run time shows which constant it came from.
 */
using UnityEngine;
using DG.Tweening;
public class NotifyConfig
{


    /// <summary>
    /// Because these are const, their text is copied into any assembly that reads them, so changing
    /// a value means rebuilding those callers.
    /// </summary>
    public const string SHOW_FLY_MSG_WITH_DELAY = "SHOW_FLY_MSG_WITH_DELAY";//移动相关的文稿
    public const string PLAY_MOVE_MSG = "PLAY_MOVE_MSG";//移动相关的通知
    public const string MUSIC_SET_CHANGE = "MUSIC_SET_CHANGE";//改变音乐 背景音乐和音效
    public const string MENU_BUTTON_PANEL_IS_HIDE = "MENU_BUTTON_PANEL_IS_HIDE"; //隐藏菜单栏等  跟使用在摄像机的时候  其他摄像机拍摄状态
    public const string SCENE_CHANGE = "SCENE_CHANGE";

    //点击弹窗消息通知
    //点击按钮监听推送要展示的面板信息
    public const string SHOW_MESSAGE_BOX = "SHOW_MESSAGE_BOX";
    /// <summary>
    /// Separate from SHOW_MESSAGE_BOX, since the two strings differ.
    /// </summary>
    public const string SHOW_VD_MESSAGE_BOX = "SHOW_VD_MESSAGE_BOX";
    //广告相关 播放失败, 播放成功, 激励  广告展示状态， 广告播放完成状态，广告播放结束状态  广告下载完成状态  广告视图创建失败  广告中点击了跳过
    public const string AD_PLAYFAILED = "AD_PLAYFAILED";
    public const string AD_PLAYSUCCESS = "AD_PLAYSUCCESS";
    public const string AD_ADREWARD = "AD_ADREWARD";
    public const string AD_SHOWED = "AD_SHOWED";
    public const string AD_PLAYED = "AD_PLAYED";
    public const string AD_CLOSED = "AD_CLOSED";
    public const string AD_DOWNLOADED = "AD_DOWNLOADED";
    public const string AD_VIEWRENDERFAIL = "AD_VIEWRENDERFAIL";
    public const string AD_SKIPPEDVIDEO = "AD_SKIPPEDVIDEO";
    /// <summary>
    /// AD_VIDEOERROR has no entry in the list of ad states above; the nine keys before it follow
    /// that list in order.
    /// </summary>
    public const string AD_VIDEOERROR = "AD_VIDEOERROR";

    //动态对话
    public const string ANI_STARTCONVERSATION = "ANI_STARTCONVERSATION";

    // 高考志愿
    public const string COLLEGE_ITEM_CLICKED = "COLLEGE_ITEM_CLICKED";
    public const string SPECIALITY_ITEM_CLICKED = "SPECIALITY_ITEM_CLICKED";

    public const string OPTIONID_CHANGED = "OPTIONID_CHANGED";

    // 校园 - 发送简历
    public const string SEND_RESUME = "SEND_RESUME";

    // 校园 - 面试通过
    public const string FIRSTINTERVIEW_PASSED = "FIRSTINTERVIEW_PASSED";

    // 校园 - Boss直聘通过
    public const string LASTINTERVIEW_PASSED = "LASTINTERVIEW_PASSED";

    // 校园 -  初步面试未通过
    public const string FIRSTINTERVIEW_NOPASSED = "FIRSTINTERVIEW_NOPASSED";

    // 校园 -  最终面试未通过
    public const string LASTINTERVIEW_NOPASSED = "LASTINTERVIEW_NOPASSED";

    // 校园-面试Boss
    public const string INTERVIEW_NOPASSED = "INTERVIEW_NOPASSED";

    /// <summary>
    /// Pairs with INTERVIEW_NOPASSED under the Boss-interview heading, apart from the
    /// first-interview and last-interview keys.
    /// </summary>
    public const string INTERVIEW_PASSED = "INTERVIEW_PASSED";

    // 任务 - 完成事件
    public const string EVENT_DONE = "EVENT_DONE";

    // 任务 - 完成意向事件
    public const string ATTACHEVENT_DONE = "ATTACHEVENT_DONE";

    // 任务 - 通知开始职业
    public const string START_CAREER = "START_CAREER";
    // 任务 - 通知开始职业失败
    public const string START_CAREER_FAILED = "START_CAREER_FAILED";

    /// <summary>
    /// Has no comment of its own and sits among the task keys.
    /// </summary>
    public const string LEVEL_UP = "LEVEL_UP";

    //接受Offer
    public const string ACCEPT_OFFER = "ACCEPT_OFFER";

    // 属性 - 属性变更
    public const string PROPERTY_CHANGED = "PROPERTY_CHANGED";

    public const string MONEY_SHOW = "MONEY_SHOW";

    //发起拍摄任务
    public const string SHOOT_ATTACHEVENT_ID = "SHOOT_ATTACHEVENT_ID";

    //被拒绝offer
    public const string REJECTOFFER = "REJECTOFFER";



}
