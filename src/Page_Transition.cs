/*
 * Builds and refreshes a weekly summary page: a list of text rows, event rows and option buttons
 * drawn from static tables and the shared GameData state. Init destroys every row in ListItems and
 * rebuilds the list according to GameData.Level. Above level 2 it shows career events. Otherwise
 * it either replays last week's player actions, or lists pending company actions followed by a
 * chain of narration lines or a set of option buttons. The async display methods add rows one at a
 * time, with ShowInterval pauses and scale or slide tweens, and they advance GameData progress
 * fields and company states as they go. NextInfo moves to the next week behind a fading mask,
 * while notifications registered in Open and removed in OnDestroy call Init or the career result
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;
using DG.Tweening;
using System.Collections.Generic;

public class Page_Transition : BasePage
{
    public TMP_Text PlayerName;
    public TMP_Text TextCollege;
    public TMP_Text TextMajor;
    /// <summary>
    /// TextAge is rewritten by NextInfo every week, and PlayerName by every Init; TextCollege and
    /// TextMajor are set only when Init takes the college branch.
    /// </summary>
    public TMP_Text TextAge;

    /// <summary>
    /// Full-screen image that NextInfo fades in to hide the rebuild and fades out afterwards; it
    /// stays active and opaque when NextInfo leaves for the interview page instead.
    /// </summary>
    public Image mask;

    public GameObject Head;
    public GameObject Content;
    public GameObject ListPureWordsItemPrefab;
    public GameObject ListItemPrefab;
    public GameObject ListEventPrefab;

    /// <summary>
    /// Calendar widget whose Animator DailyChanged and ResetAni drive; DailyChanged plays the week,
    /// month and year animations on layers 0, 1 and 2.
    /// </summary>
    [Header("日历")]
    public GameObject Daily;
    [Header("年")]
    public TMP_Text TextYear;
    [Header("月")]
    public TMP_Text TextMonth;
    [Header("周")]
    public TMP_Text TextWeek;
    [Header("年（新）")]
    public TMP_Text TextYearNew;
    [Header("月（新）")]

    public TMP_Text TextMonthNew;
    [Header("周（新）")]
    public TMP_Text TextWeekNew;
    /// <summary>
    /// Picks which line the StartCareer summary shows; the START_CAREER and START_CAREER_FAILED
    /// handlers set it before they call NextInfo.
    /// </summary>
    bool isStartCareerSuccess = true;
    bool isSummary = true;
    /// <summary>
    /// Every row this page instantiates under Content is recorded here so Init can destroy them
    /// all; EventOptionDisplay also counts it to cap the list at four rows.
    /// </summary>
    public List<GameObject> ListItems;
    /// <summary>
    /// Company table indexes already drawn for option buttons since the last Init, which clears it;
    /// EventOptionDisplay redraws any index found here, so one pass never offers the same company
    /// twice.
    /// </summary>
    public Dictionary<int, int> dicRandom=new Dictionary<int, int>();

    /// <summary>
    /// Seconds between consecutive rows appearing; each row's own scale or slide tween lasts 0.5s,
    /// so it finishes before the next row starts.
    /// </summary>
    public const float ShowInterval = 0.7f;
    private void Awake()
    {
        Debug.Log("====Page_Recruitment=Awake====");
    }
    /// <summary>
    /// The three handlers are registered before the first Init, so an option change or career
    /// result arriving while the page is open rebuilds the list or advances the week; OnDestroy
    /// removes the same handlers.
    /// </summary>
    public override void Open(params object[] args)
    {
        base.Open(args);
        Debug.Log("====Page_Transition_Open====");
        SingletonUnity<NotificationManager>.Instance.AddListener(NotifyConfig.OPTIONID_CHANGED, Init);
        SingletonUnity<NotificationManager>.Instance.AddListener(NotifyConfig.START_CAREER, StartCareer);
        SingletonUnity<NotificationManager>.Instance.AddListener(NotifyConfig.START_CAREER_FAILED, StartCareerFailed);

        Init();
        GameManager.TrackEvent("PageTransitionOpen");
    }
    void StartCareer()
    {
        // Progress 8 here, or 0 on failure, keeps NextInfo off its interview branch, which fires
        // only at 7, so NextInfo goes on to rebuild the list and advance the week.
        isStartCareerSuccess = true;
        GameData.EventContentProgress = 8;
        NextInfo();
    }
    void StartCareerFailed()
    {
        isStartCareerSuccess = false;
        GameData.EventContentProgress = 0;
        NextInfo();
    }
    //初始化毕业总结
    public void Init()
    {
        // Open, NextInfo and the OPTIONID_CHANGED notification all call Init; each call first
        // destroys every recorded row and forgets the companies drawn last time, so the list is
        // rebuilt from GameData alone and does not grow from week to week.
        foreach (GameObject go in ListItems)
        {
            DestroyImmediate(go.gameObject);
        }
        ListItems.Clear();
        dicRandom.Clear();

        // The avatar id must be a key of the avatar table, or the indexer throws before any row is
        // built.
        string headimg = TAvatar.Instance.DicCache[GameData.AvatarId].HeadImgName;
        Head.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(headimg);
        PlayerName.text = GameData.PlayerName;

        // Any level above 2 lists the current level's events from DicEventContent, and a level
        // with no entry there leaves the list empty; lower levels take the college branch.
        if (GameData.Level > 2)
        {
            //建立职场
            Debug.Log("=====GameData.Level====="+ GameData.Level.ToString());
            if (GameData.DicEventContent.ContainsKey(GameData.Level))
            {
                int eventcount= GameData.DicEventContent[GameData.Level].Count;
                // With more than three events, four distinct indexes are drawn; with three or
                // fewer, every event is shown in table order.
                if (GameData.DicEventContent[GameData.Level].Count>3)
                {
                    #region
                    //随机抽取4件事
                    Dictionary<int, int> drawnIndexes=new Dictionary<int, int>();
                    // Draws until the dictionary holds four distinct keys, ignoring repeats.
                    // Example: with 6 events, the draws 2, 4, 2, 0, 5 give the set {2, 4, 0, 5}.
                    // The check above ensures that four distinct values exist.
                    int indexrandom = UnityEngine.Random.Range(0, eventcount);
                    drawnIndexes.Add(indexrandom, indexrandom);
                    while (drawnIndexes.Keys.Count <= 3)
                    {
                        indexrandom = UnityEngine.Random.Range(0, eventcount);
                        if (!drawnIndexes.ContainsKey(indexrandom))
                        {
                            drawnIndexes.Add(indexrandom, indexrandom);

                            if (drawnIndexes.Keys.Count>3)
                            {
                                break;
                            }
                        }
                    }
                    foreach (int Index in drawnIndexes.Keys)
                    {
                        GameObject eventRow = Instantiate(ListEventPrefab, Content.transform);

                        eventRow.GetComponent<ListEventOperation>().Init(GameData.DicEventContent[GameData.Level][Index]);
                        ListItems.Add(eventRow);
                    }
                    #endregion
                }
                else
                {
                    for (int i = 0; i < eventcount; i++)
                    {
                        GameObject eventRow = Instantiate(ListEventPrefab, Content.transform);

                        eventRow.GetComponent<ListEventOperation>().Init(GameData.DicEventContent[GameData.Level][i]);
                        ListItems.Add(eventRow);
                    }
                    return;
                }
            }
        }
        else
        {
            //在校探索
            TextCollege.text = TCollege.Instance.DicCache[GameData.CollegeId].Name;
            TextMajor.text = TSpeciality.Instance.DicCache[GameData.SpecialityId].Name;

            // Any recorded player operation means last week's actions are summarised and nothing
            // else is shown. ShowPlayerOperation is not awaited, so Init returns while its rows
            // are still appearing.
            if (GameData.DicPlayerOperation.Keys.Count > 0)
            {
                //求职响应
                isSummary = true;
                ShowPlayerOperation();
            }
            else
            {
                //公司请求
                isSummary = false;
                // Company rows are added synchronously before the narration or option rows, so
                // they come first in the list and count toward EventOptionDisplay's four-row cap.
                ShowCompanyOperation();
                // The narration entry must exist for either follow-up to run. An
                // EventContentOptionProgress of 0 shows narration lines, and a nonzero known id
                // shows option buttons instead. A handoff recorded by the narration takes effect
                // only on a later Init, such as the one from NextInfo or an OPTIONID_CHANGED
                // notification.
                if (TPureContentOption.Instance.DicCache.ContainsKey(GameData.PureContentOptionProgress))
                {
                    if (GameData.EventContentOptionProgress == 0)
                    {
                        PureWordsOptionDisplay();
                    }
                    else if (TEventContentOption.Instance.DicCache.ContainsKey(GameData.EventContentOptionProgress))
                    {
                        EventOptionDisplay();
                    }
                }

            }
        }

    }

    /// <summary>
    /// Each company with a pending operation gets one button row, and the operation value cast to
    /// int is the key into the event option table. A company marked FirstInterview therefore shows
    /// the option whose id equals that enum value.
    /// </summary>
    void ShowCompanyOperation()
    {
        foreach (int id in GameData.DicCompanyOperation.Keys)
        {
            if (GameData.DicCompanyOperation.ContainsKey(id))
            {
              
                {
                    EventContentOptionInfo ecoInfo = TEventContentOption.Instance.DicCache[(int)GameData.DicCompanyOperation[id]].Clone();
                    GameObject optionRow = Instantiate(ListItemPrefab, Content.transform);
                    // For a company option, the company id goes into VarValue and the company's
                    // name fills the first format placeholder of OptionString; other options keep
                    // their stored text.
                    if (ecoInfo.VarPropertyType == (int)PropertyType.公司)
                    {
                        ecoInfo.VarValue = id;
                        ecoInfo.OptionString = string.Format(ecoInfo.OptionString, TCompany.Instance.DicCache[id].Name);
                    }
                    optionRow.GetComponent<ListEventOption>().Init(ecoInfo.OptionIcon, ecoInfo.OptionString, ecoInfo, id, true, ecoInfo.ButtonString, ecoInfo.ButtonBg);
                    ListItems.Add(optionRow);
                }
              
            }
        }
    }
    /// <summary>
    /// Replays last week's player actions as text rows, one operation type at a time, and moves
    /// companies along the hiring steps: sent resumes may lead to a first interview, passed first
    /// interviews to a second interview, and passed final interviews to an offer. Types with a
    /// count of 0 add nothing. The DicCompanyOperation writes here are what ShowCompanyOperation
    /// lists on a later Init.
    /// </summary>
    async UniTaskVoid ShowPlayerOperation()
    {
        // A copy of the counts, so a summary that Init started again keeps enumerating its own
        // when the earlier one clears them at its end.
        Dictionary<PlayerOperationType, int> dicPlayerOperation = new Dictionary<PlayerOperationType, int>(GameData.DicPlayerOperation);
        foreach (PlayerOperationType potype in dicPlayerOperation.Keys)
        {
            if (dicPlayerOperation[potype] == 0)
            {
                continue;
            }


            switch (potype)
            {
                case PlayerOperationType.SendResume:

                    {
                        // Each row waits ShowInterval, then grows from a tenth of its size to full
                        // size over 0.5s; every row below repeats this pattern.
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

                        GameObject firstRow = Instantiate(ListPureWordsItemPrefab, Content.transform);

                        firstRow.GetComponent<List_PureWordsItem>().Init("", "上周投递了" + dicPlayerOperation[potype].ToString() + "份简历", true);
                        ListItems.Add(firstRow);
                        firstRow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        firstRow.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

                        GameObject secondRow = Instantiate(ListPureWordsItemPrefab, Content.transform);

                        secondRow.GetComponent<List_PureWordsItem>().Init("", "很有信心获得面试机会", true);
                        ListItems.Add(secondRow);
                        secondRow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        secondRow.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

                        //更改公司状态
                        foreach (int companyid in GameData.ListSendResume)
                        {
                            // Each company that got a resume has its own 80% chance of moving to
                            // FirstInterview. The float Range can return exactly 1, which fails
                            // the test like any value from 0.8 up. An existing entry is
                            // overwritten and a missing one is added.
                            if (UnityEngine.Random.Range(0, 1f) < 0.8f)
                            {
                                if (GameData.DicCompanyOperation.ContainsKey(companyid))
                                {
                                    GameData.DicCompanyOperation[companyid] = CompanyOperationType.FirstInterview;
                                }
                                else
                                {
                                    GameData.DicCompanyOperation.Add(companyid, CompanyOperationType.FirstInterview);
                                }
                            }
                        }
                    }
                    break;
                case PlayerOperationType.FirstInterview:
                    {
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

                        GameObject firstRow = Instantiate(ListPureWordsItemPrefab, Content.transform);

                        firstRow.GetComponent<List_PureWordsItem>().Init("", "上周参加" + dicPlayerOperation[potype].ToString() + "次首轮面试", true);
                        ListItems.Add(firstRow);
                        firstRow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        firstRow.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

                        GameObject secondRow = Instantiate(ListPureWordsItemPrefab, Content.transform);

                        secondRow.GetComponent<List_PureWordsItem>().Init("", "自我感觉给面试官留下了不错的印象", true);
                        ListItems.Add(secondRow);
                        secondRow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        secondRow.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

                        //更改公司状态
                        foreach (int companyid in GameData.ListFirstInterview)
                        {
                            // Only companies whose recorded result is true advance to
                            // SecondInterview, and their result is removed so it is not applied
                            // again, while a false result stays. Every id in ListFirstInterview
                            // needs a result entry, because the indexer throws
                            // KeyNotFoundException for a missing key.
                            if (GameData.DicCompanyOperationResult[companyid] == true)
                            {
                                if (GameData.DicCompanyOperation.ContainsKey(companyid))
                                {
                                    GameData.DicCompanyOperation[companyid] = CompanyOperationType.SecondInterview;
                                }
                                else
                                {
                                    GameData.DicCompanyOperation.Add(companyid, CompanyOperationType.SecondInterview);
                                }
                                GameData.DicCompanyOperationResult.Remove(companyid);
                            }
                        }
                    }
                    break;
                case PlayerOperationType.SecondInterview:
                    {
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

                        GameObject firstRow = Instantiate(ListPureWordsItemPrefab, Content.transform);

                        firstRow.GetComponent<List_PureWordsItem>().Init("", "上周参加" + dicPlayerOperation[potype].ToString() + "次最终面试", true);
                        ListItems.Add(firstRow);
                        firstRow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        firstRow.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

                        GameObject secondRow = Instantiate(ListPureWordsItemPrefab, Content.transform);

                        secondRow.GetComponent<List_PureWordsItem>().Init("", "面试官对你青睐有加", true);
                        ListItems.Add(secondRow);
                        secondRow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        secondRow.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

                        //更改公司状态
                        foreach (int companyid in GameData.ListFinalInterview)
                        {
                            // Same rule as the first interview step: a true result moves the
                            // company to SendOffer and is consumed, and every id in
                            // ListFinalInterview needs a result entry.
                            if (GameData.DicCompanyOperationResult[companyid] == true)
                            {
                                if (GameData.DicCompanyOperation.ContainsKey(companyid))
                                {
                                    GameData.DicCompanyOperation[companyid] = CompanyOperationType.SendOffer;
                                }
                                else
                                {
                                    GameData.DicCompanyOperation.Add(companyid, CompanyOperationType.SendOffer);
                                }
                                GameData.DicCompanyOperationResult.Remove(companyid);
                            }
                        }
                    }
                    break;
                case PlayerOperationType.AcceptOffer:
                    {
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

                        GameObject firstRow = Instantiate(ListPureWordsItemPrefab, Content.transform);

                        firstRow.GetComponent<List_PureWordsItem>().Init("", "确定了录用通知，一件大事终于敲定，心里舒了一口气", true);
                        ListItems.Add(firstRow);
                        firstRow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        firstRow.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

                        GameObject secondRow = Instantiate(ListPureWordsItemPrefab, Content.transform);

                        secondRow.GetComponent<List_PureWordsItem>().Init("", "接下来就安心做好毕业设计，顺利毕业", true);
                        ListItems.Add(secondRow);
                        secondRow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        secondRow.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

                        // Accepting an offer points the narration at entry 7 and clears any
                        // pending option set, so the next Init with no player operations shows
                        // that narration chain.
                        GameData.PureContentOptionProgress = 7;
                        GameData.EventContentOptionProgress = 0;
                    }
                    break;
                case PlayerOperationType.StartCareer:
                    {
                        Debug.Log("====StartCareer====");
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                        // The flag is read after the delay, so it reflects the last career handler
                        // to run. Success resets progress, points the narration at entry 8 and
                        // sets Level to 3, so the next Init takes the career events branch;
                        // failure changes no GameData.
                        if (isStartCareerSuccess)
                        {
                            Debug.Log("====StartCareerSuccess=====");
                            GameObject row = Instantiate(ListPureWordsItemPrefab, Content.transform);

                            row.GetComponent<List_PureWordsItem>().Init("", "顺利入职了，接下来要好好努力，通过试用期", true);
                            ListItems.Add(row);
                            row.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                            row.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);
                            GameData.EventContentProgress = 0;
                            GameData.PureContentOptionProgress = 8;
                            GameData.EventContentOptionProgress = 0;
                            GameData.Level = 3;
                        }
                        else
                        {
                            Debug.Log("====StartCareerFailed=====");
                            GameObject row = Instantiate(ListPureWordsItemPrefab, Content.transform);

                            row.GetComponent<List_PureWordsItem>().Init("", "有点遗憾，第一天就被扫地出门", true);
                            ListItems.Add(row);
                            row.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                            row.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);
                        }
                    }
                    break;

            }
        }

        // Player operations are cleared only after every await, so a summary started a second time
        // before this point still sees last week's counts; it reads them from its own copy.
        GameData.ClearPlayerOperation();
    }
    /// <summary>
    /// Coroutine that logs the duration and waits that many seconds; it adds no rows and does not
    /// read pcoInfo.
    /// </summary>
    IEnumerator ShowPure(PureContentOptionInfo pcoInfo, float duration)
    {
        Debug.Log("======ShowPure======" + duration.ToString());
        yield return new WaitForSeconds(duration);
    }
    //纯文字文本显示
    async UniTask PureWordsOptionDisplay()
    {
        // Shows the narration line at PureContentOptionProgress, then follows NextOptionID through
        // the table, adding one line per ShowInterval until a line hands off or names no known
        // next entry. A handoff only records the target id in GameData, and nothing in this method
        // displays it.
        PureContentOptionInfo pcoInfo = TPureContentOption.Instance.DicCache[GameData.PureContentOptionProgress].Clone();

        GameObject firstRow = Instantiate(ListPureWordsItemPrefab, Content.transform);

        string firstLineText = pcoInfo.OptionString;
        // A positive VarPropertyType picks what fills the first format placeholder: the current
        // company's name or the college's name. Any other type leaves the text as stored.
        if (pcoInfo.VarPropertyType > 0)
        {
            PropertyType propertyType = (PropertyType)(pcoInfo.VarPropertyType);
            switch (propertyType)
            {
                case PropertyType.公司:
                    firstLineText = string.Format(firstLineText, TCompany.Instance.DicCache[GameData.CompanyId].Name);
                    break;
                case PropertyType.学校:
                    firstLineText = string.Format(firstLineText, TCollege.Instance.DicCache[GameData.CollegeId].Name);
                    break;
            }
        }
        firstRow.GetComponent<List_PureWordsItem>().Init(pcoInfo.OptionIcon, firstLineText, true);
        firstRow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        firstRow.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

        ListItems.Add(firstRow);

        // A first line that already hands off ends the chain, as a chained line does below.
        if (pcoInfo.NextOptionType == (int)NextOptionType.EventOption)
        {
            GameData.EventContentOptionProgress = pcoInfo.NextOptionID;
            return;
        }
        else if (pcoInfo.NextOptionType == (int)NextOptionType.EventContent)
        {
            GameData.EventContentProgress = pcoInfo.NextOptionID;
            return;
        }

        // Example: entry 3 with NextOptionID 4 and an ordinary type shows 3, waits, then shows 4;
        // if 4's NextOptionID is 0 or unknown, the next pass breaks. If 4 has the EventOption type
        // instead, its NextOptionID goes into EventContentOptionProgress and the loop ends without
        // a further wait.
        while (true)
        {
            // The chain moves on only while NextOptionID names a known entry, and ends at one
            // that names none. Between lines it waits ShowInterval.
            if (pcoInfo.NextOptionID != 0 && TPureContentOption.Instance.DicCache.ContainsKey(pcoInfo.NextOptionID))
            {
                #region 
                GameObject row = Instantiate(ListPureWordsItemPrefab, Content.transform);
                pcoInfo = TPureContentOption.Instance.DicCache[pcoInfo.NextOptionID].Clone();
                string lineText = pcoInfo.OptionString;
                if (pcoInfo.VarPropertyType > 0)
                {
                    PropertyType propertyType = (PropertyType)(pcoInfo.VarPropertyType);
                    switch (propertyType)
                    {
                        case PropertyType.公司:
                            lineText = string.Format(lineText, TCompany.Instance.DicCache[GameData.CompanyId].Name);
                            break;
                        case PropertyType.学校:
                            lineText = string.Format(lineText, TCollege.Instance.DicCache[GameData.CollegeId].Name);
                            break;
                    }
                }
                row.GetComponent<List_PureWordsItem>().Init(pcoInfo.OptionIcon, lineText, true);

                row.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                row.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);
                ListItems.Add(row);

                // Type 2 hands off to an event option and type 3 to event content. These two end
                // the loop; any other type keeps following the chain while there is a next line.
                if (pcoInfo.NextOptionType == (int)NextOptionType.EventOption)
                {
                    GameData.EventContentOptionProgress = pcoInfo.NextOptionID;
                    break;
                }
                else if (pcoInfo.NextOptionType == (int)NextOptionType.EventContent)
                {
                    GameData.EventContentProgress = pcoInfo.NextOptionID;
                    break;
                }
                #endregion
            }
            else
            {
                break;
            }
          await  UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
        }
    }
    //人物对话S文本显示
    async UniTaskVoid EventOptionDisplay()
    {
        //绑定对话ID到界面显示
        EventContentOptionInfo ecoInfo = TEventContentOption.Instance.DicCache[GameData.EventContentOptionProgress];
        //创建新对话
        if (ecoInfo.EventContentID != 0 && TEventContent.Instance.DicCache.ContainsKey(ecoInfo.EventContentID))
        {
            // The option's EventContentID must name a known event whose IsRandomOptions is 1,
            // otherwise no rows are added. On both exits DicCompanyOperation is cleared, so
            // company rows already shown by ShowCompanyOperation are dropped from GameData after
            // this one display.
            EventContentInfo ecInfo = TEventContent.Instance.DicCache[ecoInfo.EventContentID];
            if (ecInfo.IsRandomOptions == 1)
            {
                // The float overload of Random.Range includes both ends and the cast truncates, so
                // the count runs from OptionsMin to OptionsMax and reaches OptionsMax only on an
                // exact draw. Example: min 2 and max 4 give 2 or 3 almost always.
                int randomCount = (int)UnityEngine.Random.Range((float)ecInfo.OptionsMin, (float)ecInfo.OptionsMax);

                //最大为4条
                if (ListItems.Count + randomCount > 4)
                {
                    // The list holds at most four rows in total, counting the company rows already
                    // added. Example: 2 company rows and a draw of 3 leave room for 2. With 4 or
                    // more rows there is no room, and the method returns after clearing the
                    // company operations.
                    randomCount = 4 - ListItems.Count;
                    if (randomCount < 1)
                    {
                        GameData.DicCompanyOperation.Clear();
                        return;
                    }
                }
                for (int i = 0; i < randomCount; i++)
                {
                    // Each row is built inactive and moved 1000 units right, then activated once
                    // ListEventOption.Init has filled it and slid back to its original x over
                    // 0.5s.
                    GameObject optionRow = Instantiate(ListItemPrefab, Content.transform);
                    optionRow.SetActive(false);
                    Vector3 vOriginal = optionRow.transform.localPosition;
                    optionRow.transform.localPosition = new Vector3(vOriginal.x + 1000, vOriginal.y, vOriginal.z);

                    EventContentOptionInfo ecoInfo2 = ecoInfo.Clone();

                    string buttonString = ecoInfo2.OptionString;
                    //对话选项涉及公司
                    int companyID = 0;
                    if (ecoInfo2.VarPropertyType != 0 && ecoInfo2.VarPropertyType == (int)PropertyType.公司)
                    {
                        int companyCount = TCompany.Instance.output.Length;
                        // The int Range excludes companyCount + 1, so ids run 1..companyCount.
                        int rIndex = UnityEngine.Random.Range(1, companyCount + 1);
                        // Redraws while the index was already offered since the last Init or
                        // already has a pending company operation. Example: with 5 companies,
                        // index 2 drawn earlier and 4 pending, draws repeat until 1, 3 or 5 comes
                        // up.
                        while (dicRandom.ContainsKey(rIndex) || GameData.DicCompanyOperation.ContainsKey(rIndex))//必须本次没出现 || 必须以前没投递过 
                        {
                            rIndex = UnityEngine.Random.Range(1, companyCount + 1);
                        }
                        dicRandom.Add(rIndex, rIndex);
                        companyID = TCompany.Instance.DicCache[rIndex].ID;
                        ecoInfo2.VarValue = companyID;
                        buttonString = string.Format(buttonString, TCompany.Instance.DicCache[rIndex].Name);
                    }
                    optionRow.GetComponent<ListEventOption>().Init(ecoInfo2.OptionIcon, buttonString, ecoInfo2, companyID, true, ecoInfo.ButtonString, ecoInfo.ButtonBg);
                    optionRow.SetActive(true);
                    optionRow.transform.DOLocalMoveX(vOriginal.x, 0.5f);
                    ListItems.Add(optionRow);
                    // The next button waits ShowInterval, so the buttons slide in one after
                    // another.
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                }


            }
        }

        GameData.DicCompanyOperation.Clear();
    }
    /// <summary>
    /// 继续
    /// </summary>
    public void Continue()
    {
        // Only forwards to NextInfo, so pressing Continue advances the week exactly as a career
        // notification does.
        NextInfo();
    }
    /// <summary>
    /// 日期结算
    /// </summary>
    public async UniTaskVoid NextInfo()
    {
        // The mask fades to opaque over 0.5s, and the 0.6s wait lets the fade finish before any
        // rows are destroyed, so the rebuild happens out of sight.
        mask.gameObject.SetActive(true);
        mask.DOFade(1.0f, 0.5f).SetEase(Ease.OutCubic);
        await UniTask.Delay(TimeSpan.FromSeconds(0.6f));
        // Event content 7 leaves this page for the interview chat with the current company instead
        // of advancing the week; the mask stays up and the calendar does not change.
        if (GameData.EventContentProgress == 7)
        {
            EventContentInfo ecInfo = TEventContent.Instance.DicCache[GameData.EventContentProgress];
            SingletonUnity<UIManager>.Instance.SwitchPage(PageConfig.PAGE_CHAT_INTERVIEW, PlayerOperationType.StartCareer, ecInfo.ID, GameData.CompanyId, "");
            return;
        }

        Init();

        //毕业总结界面，增加时间，仅修正游戏程序问题，在游戏界面直接属性刷新更新显示

        GameData.GameCalendar = GameData.GameCalendar.AddDays(7);
        // Age is whole days since birth divided by 365 with integer division, ignoring leap days:
        // 7299 days gives 19, and 7300 gives 20.
        int age = (GameData.GameCalendar - GameData.PlayerBorn).Days / 365;
        GameData.PlayerAge = age;
        TextAge.text = "年龄:" + age.ToString();

        // The mask fades out over 0.5s and is deactivated after the 0.7s wait, once it is fully
        // transparent.
        mask.DOFade(0.0f, 0.5f).SetEase(Ease.InCubic);
        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
        mask.gameObject.SetActive(false);

        DailyDoTween();
    }
    void DailyDoTween()
    {
    }
    /// <summary>
    /// These request the month and year animations in DailyChanged, which clears each flag as it
    /// plays.
    /// </summary>
    bool isYearChanged;
    bool isMonthChanged;
    /// <summary>
    /// Plays the week animation on layer 0, then the month animation on layer 1 and the year
    /// animation on layer 2 only when their flags are set, waiting 1.5s after each so they play one
    /// after another. Clearing each flag as its animation starts means a change plays once.
    /// </summary>
    async UniTaskVoid DailyChanged()
    {
        Debug.Log("=====DailyChanged======");
        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
        Animator ani = Daily.GetComponent<Animator>();
        ani.Play("WeekChanged", 0, 0f);
        await UniTask.Delay(TimeSpan.FromSeconds(1.5));
        if (isMonthChanged)
        {
            isMonthChanged = false;
            ani.Play("MonthChanged", 1, 0f);
            await UniTask.Delay(TimeSpan.FromSeconds(1.5));

        }
        if (isYearChanged)
        {
            isYearChanged = false;

            ani.Play("YearChanged", 2, 0f);
            await UniTask.Delay(TimeSpan.FromSeconds(1.5));
        }

        // A zero-length Update applies the last Play call immediately instead of waiting for the
        // next frame.
        ani.Update(0.0f);
    }
    public void ResetAni()
    {
        Animator ani = Daily.GetComponent<Animator>();
        ani.Play(null);
    }

    void OnDestroy()
    {
        // Removes the handlers added in Open, so the notification manager stops calling into a
        // destroyed page; any exception during removal is ignored and teardown continues.
        try
        {
            SingletonUnity<NotificationManager>.Instance.RemoveListener(NotifyConfig.OPTIONID_CHANGED, Init);
            SingletonUnity<NotificationManager>.Instance.RemoveListener(NotifyConfig.START_CAREER, StartCareer);
            SingletonUnity<NotificationManager>.Instance.RemoveListener(NotifyConfig.START_CAREER_FAILED, StartCareerFailed);
        }
        catch
        {
        }
    }
}
