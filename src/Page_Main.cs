/*
 * Builds the weekly list on the main page from GameData. A week with player actions shows only a
 * report of them, and that report also rolls random interview and offer results into
 * DicCompanyOperation. Any other week shows company follow-ups, then the next script lines or
 * selectable event options. Init destroys the old rows and rebuilds; it runs on Awake, on every
 * OPTIONID_CHANGED broadcast and from Continue, which then moves the calendar a week on and
 * recomputes age. The script position lives in GameData.PureContentOptionProgress and
 * EventContentOptionProgress.
 */
using System.Collections.Generic;
using UnityEngine;

public class Page_Main : BasePage
{
    public TMPro.TMP_Text CalendarText;
    public UnityEngine.UI.Text PlayerName;
    public UnityEngine.UI.Text Text1;
    public UnityEngine.UI.Text Text2;
    public UnityEngine.UI.Text Text3;
    public UnityEngine.UI.Text Text4;
    public UnityEngine.GameObject Content;
    public UnityEngine.GameObject ListPureWordsItemPrefab;
    public UnityEngine.GameObject ListItemPrefab;
    public UnityEngine.UI.Text TextAge;
    /// <summary>
    /// Every row created here is recorded so Init can destroy it, and its count also limits random
    /// event options to four rows in total.
    /// </summary>
    public List<GameObject> ListItems;

    void Awake()
    {
        CalendarText.text = GameData.GameCalendar.ToString("yyyy-MM-dd");
        // The listener is removed in OnDestroy, so a destroyed page is not rebuilt by later
        // broadcasts.
        SingletonUnity<NotificationManager>.Instance.AddListener("OPTIONID_CHANGED", Init);
        Init();
    }
    
    public void Init()
    {
        //先清空
        foreach (var item in ListItems)
        {
            // DestroyImmediate removes each row at once, before the new rows are added later in
            // this same call.
            UnityEngine.GameObject.DestroyImmediate(item.gameObject);
        }
        ListItems.Clear();
        // dicRandom is reset on each rebuild, so a company drawn for an earlier list can be drawn
        // again.
        dicRandom.Clear();
        // When any player action is recorded, only the report is shown; ShowPlayerOperation clears
        // those actions, so the next Init shows company rows and script lines.
        if (GameData.DicPlayerOperation.Keys.Count > 0)
        {
            //玩家行为
            ShowPlayerOperation();
            return;
        }
        //公司行为
        ShowCompanyOperation();

        //如果剧本还未结束才显示
        if (TPureContentOption.Instance.DicCache.ContainsKey(GameData.PureContentOptionProgress))
        {
            // EventContentOptionProgress of 0 means no event is pending, so script lines are shown
            // instead of choices.
            if (GameData.EventContentOptionProgress == 0)
            {          
                //纯纯文字对白
                PureWordsOptionDisplay();
            }
            else
            {
                //可选择对白
                if (TEventContentOption.Instance.DicCache.ContainsKey(GameData.EventContentOptionProgress))
                {
                    EventOptionDisplay();
                }
            }
        }
    }

    /// <summary>
    /// 公司行为
    /// </summary>
    private void ShowCompanyOperation()
    {
        // Each entry maps a company ID to a CompanyOperationType, whose int value is used as the
        // event option ID that supplies that row's text and button.
        foreach (var compID in GameData.DicCompanyOperation.Keys)
        {
            if (GameData.DicCompanyOperation.ContainsKey(compID))
            {
                var optionInfo = TEventContentOption.Instance.DicCache[(int)GameData.DicCompanyOperation[compID]].Clone();
                var option = GameObject.Instantiate(ListItemPrefab, Content.transform);
                // For company-type options, the template's {0} is filled with the company name and
                // VarValue is set to the company ID, so the row refers to that company.
                if (optionInfo.VarPropertyType == (int)PropertyType.公司)
                {
                    optionInfo.VarValue = compID;
                    optionInfo.OptionString = string.Format(optionInfo.OptionString, TCompany.Instance.DicCache[compID].Name);
                }
                option.GetComponent<List_Focus>().Init(optionInfo.OptionIcon, optionInfo.OptionString, optionInfo, compID, true, optionInfo.ButtonString, optionInfo.ButtonBg);
                ListItems.Add(option);
            }
        }
    }

    /// <summary>
    /// 玩家行为
    /// </summary>
    private void ShowPlayerOperation()
    {
        // The loop enumerates DicPlayerOperation, while the cases below write only
        // DicCompanyOperation and the GameData progress fields.
        foreach (var operationType in GameData.DicPlayerOperation.Keys)
        {
            // An action type with a count of 0 adds no rows and rolls nothing.
            if (GameData.DicPlayerOperation[operationType] == 0)
                continue;
            switch (operationType)
            {
                // Each stage adds two text rows, then gives every company in its list an 80%
                // chance to reach the next stage; for example, three sent resumes average 2.4
                // first interviews.
                case PlayerOperationType.SendResume:
                    var resume = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
                    var resumeObj = resume.GetComponent<List_PureWordsItem>();
                    resumeObj.Init("", "上周投递了" + GameData.DicPlayerOperation[operationType] + "份简历", true);
                    ListItems.Add(resume);

                    var canInterview = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
                    var canInterviewObj = canInterview.GetComponent<List_PureWordsItem>();
                    canInterviewObj.Init("", "很有信心获得面试机会", true);
                    ListItems.Add(canInterview);
                    //随机获得面试机会
                    foreach (var compID in GameData.ListSendResume)
                    {
                        if (Random.Range(0.0f, 1.0f) < 0.8f)//80%概率获得面试机会
                        {
                            // Adding or overwriting keeps one entry per company, holding only its
                            // newest stage.
                            if (GameData.DicCompanyOperation.ContainsKey(compID))
                            {
                                GameData.DicCompanyOperation[compID] = CompanyOperationType.FirstInterview;
                            }
                            else
                            {
                                GameData.DicCompanyOperation.Add(compID, CompanyOperationType.FirstInterview);
                            }
                        }
                    }
                    break;
                // The same pattern one stage on: companies in ListFirstInterview may move to
                // SecondInterview.
                case PlayerOperationType.FirstInterview:
                    var firstInterview = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
                    var firstInterviewObj = firstInterview.GetComponent<List_PureWordsItem>();
                    firstInterviewObj.Init("", "上周参加" + GameData.DicPlayerOperation[operationType] + "次首轮面试", true);
                    ListItems.Add(firstInterview);

                    var canSecondInterview = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
                    var canSecondInterviewObj = canSecondInterview.GetComponent<List_PureWordsItem>();
                    canSecondInterviewObj.Init("", "自我感觉给面试官留下了不错的印象", true);
                    ListItems.Add(canSecondInterview);
                    //随机获得第二次面试机会
                    foreach (var compID in GameData.ListFirstInterview)
                    {
                        if (Random.Range(0.0f, 1.0f) < 0.8f)//80%概率获得面试机会
                        {
                            if (GameData.DicCompanyOperation.ContainsKey(compID))
                            {
                                GameData.DicCompanyOperation[compID] = CompanyOperationType.SecondInterview;
                            }
                            else
                            {
                                GameData.DicCompanyOperation.Add(compID, CompanyOperationType.SecondInterview);
                            }
                        }
                    }
                    break;
                // Final interviews roll companies from ListFinalInterview into SendOffer, the last
                // stage the report produces.
                case PlayerOperationType.SecondInterview:
                    var secondInterview = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
                    var secondInterviewObj = secondInterview.GetComponent<List_PureWordsItem>();
                    secondInterviewObj.Init("", "上周参加" + GameData.DicPlayerOperation[operationType] + "次最终面试", true);
                    ListItems.Add(secondInterview);

                    var offerInterview = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
                    var offerInterviewObj = offerInterview.GetComponent<List_PureWordsItem>();
                    offerInterviewObj.Init("", "面试官对你青睐有加", true);
                    ListItems.Add(offerInterview);
                    //随机获得offer
                    foreach (var compID in GameData.ListFinalInterview)
                    {
                        if (Random.Range(0.0f, 1.0f) < 0.8f)//80%概率获得offer
                        {
                            if (GameData.DicCompanyOperation.ContainsKey(compID))
                            {
                                GameData.DicCompanyOperation[compID] = CompanyOperationType.SendOffer;
                            }
                            else
                            {
                                GameData.DicCompanyOperation.Add(compID, CompanyOperationType.SendOffer);
                            }
                        }
                    }
                    break;
                case PlayerOperationType.AcceptOffer:
                    var acceptOffer1 = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
                    var acceptOffer1Obj = acceptOffer1.GetComponent<List_PureWordsItem>();
                    acceptOffer1Obj.Init("", "确定了录用通知，一件大事终于敲定，心里舒了一口气", true);
                    ListItems.Add(acceptOffer1);

                    var acceptOffer2 = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
                    var acceptOffer2Obj = acceptOffer2.GetComponent<List_PureWordsItem>();
                    acceptOffer2Obj.Init("", "接下来就安心做好毕业设计，顺利毕业", true);
                    ListItems.Add(acceptOffer2);

                    //结束
                    GameData.PureContentOptionProgress = 7;
                    GameData.EventContentOptionProgress = 0;
                    break;
                default:
                    break;
            }
        }
        //重置
        GameData.ClearPlayerOperation();
    }

    /// <summary>
    /// 纯文字对白
    /// </summary>
    private void PureWordsOptionDisplay()
    {
        // Shows the line at the current progress ID, then follows its links; this method does not
        // advance PureContentOptionProgress itself.
        var pureContentInfo = TPureContentOption.Instance.DicCache[GameData.PureContentOptionProgress].Clone();
        //展示
        var show = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
        var str = pureContentInfo.OptionString;
        // VarPropertyType picks what fills the {0} placeholder: the chosen company's name or the
        // chosen college's name; other types leave the text as it is.
        if (pureContentInfo.VarPropertyType > 0)
        {
            switch ((PropertyType)pureContentInfo.VarPropertyType)
            {
                case PropertyType.公司:
                    str = string.Format(str, TCompany.Instance.DicCache[GameData.CompanyId].Name);
                    break;
                case PropertyType.学校:
                    str = string.Format(str, TCollege.Instance.DicCache[GameData.CollegeId].Name);
                    break;
                default:
                    break;
            }
        }

        show.GetComponent<List_PureWordsItem>().Init(pureContentInfo.OptionIcon, str, true);
        ListItems.Add(show);
        // An event link on the first line records the pending event, and the while loop below is
        // then skipped because the type is not PureOption.
        if (pureContentInfo.NextOptionType == (int)NextOptionType.EventOption)
        {
            //跳转
            GameData.EventContentOptionProgress = pureContentInfo.NextOptionID;
        }

        // Lines keep chaining while NextOptionType is 1; type 2, on the first line or a chained
        // one, passes control to the event option with that ID and stops the chain.
        while (pureContentInfo.NextOptionType == (int)NextOptionType.PureOption)
        {
            //连续触发
            if (pureContentInfo.NextOptionID != 0 && TPureContentOption.Instance.DicCache.ContainsKey(pureContentInfo.NextOptionID))
            {
                // pureContentInfo is replaced on each step, so the while condition tests the link
                // type of the line just shown.
                pureContentInfo = TPureContentOption.Instance.DicCache[pureContentInfo.NextOptionID].Clone();
                var nextStr = pureContentInfo.OptionString;
                //展示
                var nextShow = GameObject.Instantiate(ListPureWordsItemPrefab, Content.transform);
                if (pureContentInfo.VarPropertyType > 0)
                {
                    switch ((PropertyType)pureContentInfo.VarPropertyType)
                    {
                        case PropertyType.公司:
                            nextStr = string.Format(nextStr, TCompany.Instance.DicCache[GameData.CompanyId].Name);
                            break;
                        case PropertyType.学校:
                            nextStr = string.Format(nextStr, TCollege.Instance.DicCache[GameData.CollegeId].Name);
                            break;
                        default:
                            break;
                    }
                }
                nextShow.GetComponent<List_PureWordsItem>().Init(pureContentInfo.OptionIcon, nextStr, true);
                ListItems.Add(nextShow);
                
                if (pureContentInfo.NextOptionType == (int)NextOptionType.EventOption)
                {
                    //跳转
                    GameData.EventContentOptionProgress = pureContentInfo.NextOptionID;
                    break;
                }
            }
            else
            {
                //如果是连续触发 但是没有下手的数据 那么退出
                break;
            }
        }
    }

    /// <summary>
    /// 可选择对白
    /// </summary>
    private void EventOptionDisplay()
    {
        // The pending event option names an event content row, and a zero or unknown ID means
        // nothing is added.
        var eventOptionInfo = TEventContentOption.Instance.DicCache[GameData.EventContentOptionProgress];
        if (eventOptionInfo.EventContentID == 0 || TEventContent.Instance.DicCache.ContainsKey(eventOptionInfo.EventContentID) == false)
        {
            // Every exit of this method clears DicCompanyOperation, so company follow-ups shown in
            // this rebuild are gone before the next one.
            GameData.DicCompanyOperation.Clear();
            return;
        }
        var eventContentInfo = TEventContent.Instance.DicCache[eventOptionInfo.EventContentID];
        //选项是否随机抽取
        if (eventContentInfo.IsRandomOptions == 1)
        {
            // The float Range result is truncated, so OptionsMax comes up only when the draw lands
            // exactly on it; for example, min 1 and max 3 almost always give 1 or 2.
            int optionCount = (int)Random.Range((float)eventContentInfo.OptionsMin, (float)eventContentInfo.OptionsMax);
            //添加容错
            if (ListItems.Count + optionCount > 4)
            {
                optionCount = 4 - ListItems.Count;
                if (optionCount < 1)
                {
                    GameData.DicCompanyOperation.Clear();
                    return;
                }
            }
            for (int i = 0; i < optionCount; i++)
            {
                var option = GameObject.Instantiate(ListItemPrefab, Content.transform);
                var optionInfo = eventOptionInfo.Clone();
                var str = optionInfo.OptionString;
                int varValue = 0;
                // Company options draw a random company ID, rejecting IDs already drawn in this
                // rebuild and IDs already in DicCompanyOperation.
                if (optionInfo.VarPropertyType !=0)
                {
                    //生成公司的id
                    switch (optionInfo.VarPropertyType)
                    {
                        case (int)PropertyType.公司:
                            int companyCount = TCompany.Instance.output.Length;
                            // The int Range excludes its upper bound, hence the +1; with 10
                            // companies the draw runs from 1 to 10.
                            int randomNum = Random.Range(1, companyCount + 1);//不重复值
                            while (dicRandom.ContainsKey(randomNum) || GameData.DicCompanyOperation.ContainsKey(randomNum))
                            {
                                randomNum = Random.Range(1, companyCount + 1);
                            }
                            dicRandom.Add(randomNum, randomNum);
                            // The row passes on the ID stored in the cache entry as its value.
                            varValue = TCompany.Instance.DicCache[randomNum].ID;//随机ID不同
                            optionInfo.VarValue = varValue;
                            str = string.Format(str, TCompany.Instance.DicCache[randomNum].Name);
                            break;
                        default:
                            break;
                    }
                }
                // varValue stays 0 for options that have no company attached.
                option.GetComponent<List_Focus>().Init(optionInfo.OptionIcon, str, optionInfo, varValue, true, eventOptionInfo.ButtonString, eventOptionInfo.ButtonBg);
                ListItems.Add(option);
            }
        }
        //重置公司随机
        GameData.DicCompanyOperation.Clear();
    }

    public void Continue()
    {
        // The list is rebuilt before the calendar moves on, and the new date and age are shown
        // after that.
        Init();
        GameData.GameCalendar = GameData.GameCalendar.AddDays(7);
        CalendarText.text = GameData.GameCalendar.ToString("yyyy-MM-dd");
        // Age is whole days divided by 365, so leap days are ignored; for example, 7300 days since
        // PlayerBorn gives 20.
        int age = (GameData.GameCalendar - GameData.PlayerBorn).Days/365;
        TextAge.text = "年龄:"+age.ToString();
    }
    private void OnDestroy() {
        // Removes the Init listener that Awake registered.
        NotificationManager.Instance.RemoveListener("OPTIONID_CHANGED", Init);
    }
    /// <summary>
    /// 记录当前界面公司列表的随机公司id
    /// </summary>
    public Dictionary<int, int> dicRandom = new Dictionary<int, int>();
}
