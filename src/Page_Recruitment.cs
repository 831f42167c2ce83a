/*
 * Runs the weekly recruitment screen of a career game from the shared GameData state. Each pass
 * rebuilds a list of animated rows: a summary of what the player did last week, or the offers,
 * company replies and event options for the coming week. Init chooses which of these to show and
 * plays the rows in with ShowInterval gaps. Continue and the notification handlers call NextInfo,
 * which may stop to warn about unanswered interview rows, then fades a mask and either switches to
 * a chat page or calls Fresh to run Init again and advance the calendar. ListItems holds every
 * spawned row and Init clears it, so the counts and duplicate checks see only the current screen.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TimeSpan = System.TimeSpan;

public class Page_Recruitment : BasePage
{
    
    [Header("事件窗口")]
    public GameObject EventWindow;
    [Header("总结窗口")]
    public GameObject SummaryWindow;
    /// <summary>
    /// Company keys picked for the random event options on this screen. EventOptionDisplay adds
    /// each key it picks, and Init clears the dictionary on every rebuild.
    /// </summary>
    public Dictionary<int, int> dicRandom = new Dictionary<int, int>();

    public TMP_Text CalendarText;

    public TMP_Text PlayerName;
    public TMP_Text TextCollege;
    public TMP_Text TextMajor;
    public TMP_Text TextAge;
    [Header("提醒文本")]
    public TMP_Text TextAlert;
    /// <summary>
    /// Full-screen fade image. NextInfo fades it in before the content changes; Fresh and the chat
    /// branches fade it out and deactivate it.
    /// </summary>
    public Image mask;
    [Header("提醒节点")]
    public GameObject AlertNode;
    public GameObject Head;
    [Header("事件内容节点")]
    public GameObject Content;
    [Header("员工卡LOGO")]
    public GameObject CompanyLogo;
    [Header("总结内容节点")]
    public GameObject SummaryContent;
    public GameObject ListPureWordsItemPrefab;
    /// <summary>
    /// ListItemPrefab carries the ListEventOption used for offers, replies and random options, and
    /// ListEventPrefab carries the ListEventOperation used for level events. Plain text lines use
    /// ListPureWordsItemPrefab, which carries List_PureWordsItem.
    /// </summary>
    public GameObject ListItemPrefab, ListEventPrefab;
    [Header("日历")]
    public GameObject Daily;
    public GameObject ContinueButton;
    /// <summary>
    /// Every row this page has instantiated, in both windows. Init destroys and clears them, and
    /// HowManyInterviewNotFinished and EventOptionDisplay read them. A spawned row that is not
    /// added here survives the next rebuild and is missed by those checks.
    /// </summary>
    public List<GameObject> ListItems;

    /// <summary>
    /// Seconds between rows. The slide or scale tween lasts 0.5 s, so each row finishes animating
    /// before the next one appears.
    /// </summary>
    public const float ShowInterval = 0.7f;

    private bool isMonthChanged = false;
    private bool isYearChanged = false;
    private bool isShowStartCareer = false;

    private void Awake()
    {
    }

    public override void Open(params object[] args)
    {
        base.Open(args);
        // Each handler is removed before it is added again, so opening the page more than once
        // does not register a handler twice.
        SingletonUnity<NotificationManager>.Instance.RemoveListener("ACCEPT_OFFER", AcceptOffer);
        SingletonUnity<NotificationManager>.Instance.RemoveListener("START_CAREER", StartCareer);
        SingletonUnity<NotificationManager>.Instance.RemoveListener("START_CAREER_FAILED", StartCareerFailed);
        SingletonUnity<NotificationManager>.Instance.RemoveListener("LEVEL_UP", LevelUp);
        SingletonUnity<NotificationManager>.Instance.AddListener("ACCEPT_OFFER", AcceptOffer);
        SingletonUnity<NotificationManager>.Instance.AddListener("START_CAREER", StartCareer);
        SingletonUnity<NotificationManager>.Instance.AddListener("START_CAREER_FAILED", StartCareerFailed);
        SingletonUnity<NotificationManager>.Instance.AddListener("LEVEL_UP", LevelUp);
        // Not awaited, so Open returns while Init keeps spawning rows on later frames.
        Init();
        GameManager.TrackEvent("PageRecruitmentOpen");
    }

    private void LevelUp()
    {
        // Reached through the LEVEL_UP notification. From level 3 on, the page hands over to the
        // work-event page.
        if (GameData.Level>=3)
        {
            SingletonUnity<UIManager>.Instance.SwitchPage("Page_WorkEvent");
        }
    }

    public void OpenSetting()
    {
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_Settings");
    }

    /// <summary>
    /// Starts true. StartCareerFailed sets it to false and StartCareer sets it back to true. Both
    /// summary paths for a new job read it to choose between the success lines and the dismissal
    /// line.
    /// </summary>
    private bool isStartCareerSuccess = true;

    //转正
    private void StartCareer()
    {
        // Sets the state that NextInfo branches on. Progress 8 with isShowStartCareer still false
        // makes NextInfo play the start-of-job summary.
        isStartCareerSuccess = true;
        GameData.Level = 3;
        GameData.EventContentProgress = 8;
        NextInfo();
        GameManager.TrackEvent("StartCareer");
    }

    //未通过考核
    private void StartCareerFailed()
    {
        // Rolls the run back to an earlier stage: money is zeroed on screen and in data, the level
        // drops to 1, and the calendar resets to 1 September of the device clock's current year.
        // Unless unanswered interview rows remain, NextInfo then reaches Fresh, because progress 2
        // is neither 7 nor 8.
        SingletonUnity<NotificationManager>.Instance.Broadcast<int>("MONEY_SHOW", 0);
        isStartCareerSuccess = false;
        isAcceptOffer = false;
        GameData.EventContentProgress = 2;
        GameData.PureContentOptionProgress = 1;
        GameData.Level = 1;
        GameData.Money = 0;
        GameData.GameCalendar = new System.DateTime(System.DateTime.Now.Year, 9, 1);
        NextInfo();
        GameManager.TrackEvent("StartCareerFailed");
    }

    /// <summary>
    /// True while last week's summary is showing. Init sets it before its first await, and Fresh
    /// reads it to decide whether the calendar moves on a week.
    /// </summary>
    bool isSummary = true;

    /// <summary>
    /// Shows exactly one of the two windows: true gives the event list, false gives the summary.
    /// </summary>
    private void OpenWindow(bool isEvent)
    {
        if (isEvent)
        {
            EventWindow.SetActive(true);
            SummaryWindow.SetActive(false);
        } else
        {
            EventWindow.SetActive(false);
            SummaryWindow.SetActive(true);
        }
    }

    public async UniTask Init()
    {
        // Hidden until the rows finish, so the player cannot advance mid-animation. Every path out
        // of Init shows it again.
        ContinueButton.SetActive(false);

        // Destroyed from the last index down, and immediately, so the old rows are gone before new
        // ones are parented in the same frame.
        for (int i = ListItems.Count - 1; i >= 0; --i)
        {
            DestroyImmediate(ListItems[i].gameObject);
        }
        ListItems.Clear();

        dicRandom.Clear();
        // Draws the calendar for the current game date. Fresh redraws it after advancing the week.
        Daily.GetComponent<DailyAni>().Init(GameData.GameCalendar);
        string txturl = TAvatar.Instance.DicCache[GameData.AvatarId].HeadImgName;

        Head.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(txturl);
        PlayerName.text = GameData.PlayerName;
        // From level 3 on, the page lists that level's events from DicEventContent instead of
        // recruitment rows. A level with no entry leaves the list empty.
        if (GameData.Level > 2)
        {
            Debug.Log("==Page_Recriutment=Init==GameData.Level====="+GameData.Level);
            if (GameData.DicEventContent.ContainsKey(GameData.Level))
            {
                int cnt = GameData.DicEventContent[GameData.Level].Count;
                if (GameData.DicEventContent[GameData.Level].Count > 3)
                {
                    Dictionary<int, int> dicRan = new Dictionary<int, int>();
                    // Picks distinct random indices until four are held. It needs at least four
                    // entries (cnt > 3) to finish. The int range excludes cnt, so indices fall
                    // in 0..cnt-1.
                    int randomIndex = Random.Range(0, cnt);
                    while (dicRan.Keys.Count <= 3)
                    {
                        randomIndex = Random.Range(0, cnt);
                        if (!dicRan.ContainsKey(randomIndex))
                        {
                            dicRan.Add(randomIndex, randomIndex);
                            if (dicRan.Keys.Count > 3)
                            {
                                break;
                            }
                        }
                    }

                    OpenWindow(true);
                    // The keys here are indices into the level's events; each row gets the event
                    // at its index, as the branch below does.
                    foreach (int key in dicRan.Keys)
                    {
                        GameObject item = Instantiate(ListEventPrefab, Content.transform);
                        Debug.LogWarning("event operation spawned ");
                        item.GetComponent<ListEventOperation>().Init(GameData.DicEventContent[GameData.Level][key]);
                        ListItems.Add(item);
                    }
                }
                else
                {
                    // With three events or fewer, every event is listed in order.
                    OpenWindow(true);
                    for (int i = 0; i < cnt; i++)
                    {
                        GameObject item = Instantiate(ListEventPrefab, Content.transform);
                        Debug.LogWarning("event operation spawned ");
                        item.GetComponent<ListEventOperation>().Init(GameData.DicEventContent[GameData.Level][i]);
                        ListItems.Add(item);
                    }
                }
            }
        }
        else
        {
            // Levels 1 and 2 show the college and major labels and then the recruitment flow.
            TextCollege.text = TCollege.Instance.DicCache[GameData.CollegeId].Name;
            TextMajor.text = TSpeciality.Instance.DicCache[GameData.SpecialityId].Name;
            System.TimeSpan ts = GameData.GameCalendar - GameData.StartGameDate;
            // A run that passes 300 game days while CompanyId is still 0 ends here. For example,
            // 43 weekly steps add 301 days and trigger it.
            if (ts.TotalDays > 300 && GameData.CompanyId == 0)
            {
                SingletonUnity<UIManager>.Instance.SwitchPage("Page_NoOfferGameOver");
                ContinueButton.SetActive(true);
                return;
            }
            // Any player action recorded last week puts the summary first. The company and option
            // rows come on a later rebuild, after those actions have been cleared.
            if(GameData.DicPlayerOperation.Keys.Count > 0)
            {
                isSummary = true;
                OpenWindow(false);
                await ShowPlayerOperation();
                ContinueButton.SetActive(true);
            }
            else
            {
                isSummary = false;
                await ShowCompanyOperation();

                // Nothing more is shown when the pure-content progress ID has no table entry.
                if (TPureContentOption.Instance.DicCache.ContainsKey(GameData.PureContentOptionProgress))
                {
                    // An EventContentOptionProgress of 0 means the chain of plain text lines comes
                    // next. PureWordsOptionDisplay sets a non-zero value when its chain ends on an
                    // event option, so the next rebuild takes the other branch.
                    if (GameData.EventContentOptionProgress == 0)
                    {
                        await PureWordsOptionDisplay();
                    }
                    else
                    {
                        OpenWindow(true);
                        if (TEventContentOption.Instance.DicCache.ContainsKey(GameData.EventContentOptionProgress))
                        {
                            await EventOptionDisplay();
                        }

                    }
                }


            }
        }

        ContinueButton.SetActive(true);
    }

    //公司招聘
    async UniTask ShowCompanyOperation()
    {

        // Switches to the event window only when some company has replied. Offers alone render
        // into Content without changing which window is active.
        if (GameData.DicCompanyOperation.Keys.Count >0)
        {
            OpenWindow(true);
           
        }

        if (GameData.ListOffers.Count > 0)
        {
            await ShowOffers();
        }
        // Passes option IDs 3 and then 2, so all rows with option ID 3 come before those with ID
        // 2. Other IDs produce no row here.
        for (int i = 3; i > 1; i--)
        {
            await ShowCompanyOperation(i);
        }
        // Cleared once listed, so company replies appear on one rebuild only.
        GameData.DicCompanyOperation.Clear();
    }

    async UniTask ShowOffers()
    {
        // Every stored offer becomes a row marked with the hired icon and the yellow frame. Rows
        // are added one after another, ShowInterval apart.
        foreach (EventContentOptionInfo offer in GameData.ListOffers)
        {
            GameObject item_ = Instantiate(ListItemPrefab, Content.transform);
            // Kept inactive while it is moved 1000 units to the right, so it never flashes at its
            // final spot before sliding back over 0.5 s.
            item_.SetActive(false);
            Vector3 p = item_.transform.localPosition;
            item_.transform.localPosition = new Vector3(p.x + 1000, p.y, p.z);
            if (offer.VarPropertyType == (int)PropertyType.公司)
            {
                offer.OptionString = string.Format(offer.OptionString, TCompany.Instance.DicCache[offer.VarValue].Name);
            }
            item_.GetComponent<ListEventOption>().Init(offer.OptionIcon, offer.OptionString, offer, offer.VarValue, true, offer.ButtonString, offer.ButtonBg);
            item_.GetComponent<ListEventOption>().hiredIcon.SetActive(true);
            item_.GetComponent<ListEventOption>().yellowFrame.SetActive(true);
            item_.SetActive(true);
            item_.transform.DOLocalMoveX(p.x, .5f);
            ListItems.Add(item_);
            await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
        }

    }

    //剩余面试邀请数量
    int HowManyInterviewNotFinished()
    {
        // Counts rows whose button text equals the interview label. If a row lacks
        // ListEventOption, GetComponent returns null and the call throws; the empty catch then
        // returns the count reached so far.
        int cnt = 0;
        try
        {
            foreach (GameObject item in ListItems)
            {
                if (item.GetComponent<ListEventOption>().GetButtonText() == "去面试")
                {
                    cnt++;
                }
            }
        }
        catch
        {

        }
        return cnt;
    }

    async UniTask ShowCompanyOperation(int optionId)
    {
        // Builds a row for each company whose pending operation matches optionId. The stored
        // CompanyOperationType value is cast and used as the option ID, and the row works on a
        // clone of the table entry.
        foreach (int companyId in GameData.DicCompanyOperation.Keys)
        {
            if (GameData.DicCompanyOperation.ContainsKey(companyId))
            {
                EventContentOptionInfo ecoInfo = TEventContentOption.Instance.DicCache[(int)GameData.DicCompanyOperation[companyId]].Clone();
                
                // An ID-4 entry is swapped for the stored offer whose VarValue matches the
                // company. ID 4 is the same option that ShowPlayerOperation clones to build
                // offers.
                if(ecoInfo.ID == 4)
                {
                    foreach (EventContentOptionInfo offer in GameData.ListOffers)
                    {
                        if (offer.VarValue == companyId )
                        {
                            ecoInfo = offer;
                            break;
                        }
                    }
                }


                if ( ecoInfo.ID == optionId)
                {
                    GameObject item_ = Instantiate(ListItemPrefab, Content.transform);
                    item_.SetActive(false);
                    Vector3 p = item_.transform.localPosition;
                    item_.transform.localPosition = new Vector3(p.x + 1000, p.y, p.z);
                    if (ecoInfo.VarPropertyType == (int)PropertyType.公司)
                    {
                        // companyId goes into VarValue and into the formatted text, so the row is
                        // tied to its company.
                        ecoInfo.VarValue = companyId;
                        ecoInfo.OptionString = string.Format(ecoInfo.OptionString, TCompany.Instance.DicCache[companyId].Name);
                    }
                    if (ecoInfo.ID == 4)
                    {
                        // Appends the deadline in year-month-day form inside a color tag.
                        ecoInfo.OptionString = ecoInfo.OptionString + ",截止日期<color=#8E2A28>" + ecoInfo.DeadLine.ToString("yyyy年MM月dd日") + "</color>";
                    }
                    item_.GetComponent<ListEventOption>().Init(ecoInfo.OptionIcon, ecoInfo.OptionString, ecoInfo, companyId,true, ecoInfo.ButtonString, ecoInfo.ButtonBg);
                    item_.SetActive(true);
                    item_.transform.DOLocalMoveX(p.x, .5f).SetEase(Ease.OutCubic);
                    ListItems.Add(item_);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                }
                

            }
        }

    }

    async UniTask ShowPlayerOperation()
    {
        // Plays one block of summary lines for each player action type with a non-zero count.
        // While doing so it sets each company's next step in DicCompanyOperation: resumes lead to
        // first interviews, passed first interviews to second ones, and passed final interviews to
        // offers. Rows scale from 0.1 to full size over 0.5 s, ShowInterval apart.
        foreach (PlayerOperationType ot in GameData.DicPlayerOperation.Keys)
        {
            if (GameData.DicPlayerOperation[ot] != 0)
            {
                switch (ot)
                {
                    case PlayerOperationType.SendResume:
                        GameManager.TrackEvent("PlayerOperationTypeSendResume");
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                        GameObject objsr = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                        objsr.GetComponent<List_PureWordsItem>().Init("", "上周投递了" + GameData.DicPlayerOperation[ot] + "份简历", true);
                        ListItems.Add(objsr);
                        objsr.transform.localScale = new Vector3(.1f, .1f, .1f);
                        objsr.transform.DOScale(new Vector3(1, 1, 1), .5f);

                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                        objsr = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                        objsr.GetComponent<List_PureWordsItem>().Init("", "很有信心获得面试机会", true);
                        ListItems.Add(objsr);
                        objsr.transform.localScale = new Vector3(.1f, .1f, .1f);
                        objsr.transform.DOScale(new Vector3(1, 1, 1), .5f);

                        foreach (int csr in GameData.ListSendResume)
                        {
                            float csrR = Random.Range(0f, 1f);
                            // Each company that got a resume is given a first interview on a roll
                            // below 0.99; a roll of 0.995 leaves that company silent. An existing
                            // entry is overwritten, not added twice.
                            if (csrR < 0.99f)
                            {
                                if (GameData.DicCompanyOperation.ContainsKey(csr))
                                {
                                    GameData.DicCompanyOperation[csr] = CompanyOperationType.FirstInterview;
                                }
                                else
                                {
                                    GameData.DicCompanyOperation.Add(csr, CompanyOperationType.FirstInterview);
                                }
                            }
                        }
                        break;
                    case PlayerOperationType.FirstInterview:
                        GameManager.TrackEvent("PlayerOperationTypeFirstInterview");
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                        GameObject objfi = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                        objfi.GetComponent<List_PureWordsItem>().Init("", "上周参加" + GameData.DicPlayerOperation[ot] + "次首轮面试", true);
                        ListItems.Add(objfi);
                        objfi.transform.localScale = new Vector3(.1f, .1f, .1f);
                        objfi.transform.DOScale(new Vector3(1, 1, 1), .5f);

                        foreach (int fi in GameData.ListFirstInterview)
                        {
                            float fiR = Random.Range(0f, 1f);
                            string cn = TCompany.Instance.DicCache[fi].Name;
                            // The outcome is read from DicCompanyOperationResult for that company.
                            // True moves it to a second interview; false only prints the no-news
                            // line.
                            if (GameData.DicCompanyOperationResult[fi])
                            {
                                if (GameData.DicCompanyOperation.ContainsKey(fi))
                                {
                                    GameData.DicCompanyOperation[fi] = CompanyOperationType.SecondInterview;
                                }
                                else
                                {
                                    GameData.DicCompanyOperation.Add(fi, CompanyOperationType.SecondInterview);
                                }

                                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                                objfi = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                                string str = string.Format("自我感觉给{0}公司面试官留下了不错的印象", cn);
                                objfi.GetComponent<List_PureWordsItem>().Init("", str, true);
                                ListItems.Add(objfi);
                                objfi.transform.localScale = new Vector3(.1f, .1f, .1f);
                                objfi.transform.DOScale(new Vector3(1, 1, 1), .5f);
                            }

                            else
                            {
                                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                                objfi = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                                string str = string.Format("没有得到{0}公司面试官的通知", cn);
                                objfi.GetComponent<List_PureWordsItem>().Init("", str, true);
                                ListItems.Add(objfi);
                                objfi.transform.localScale = new Vector3(.1f, .1f, .1f);
                                objfi.transform.DOScale(new Vector3(1, 1, 1), .5f);
                            }
                        }
                        break;
                    case PlayerOperationType.SecondInterview:
                        GameManager.TrackEvent("PlayerOperationTypeSecondInterview");
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                        GameObject objsi = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                        objsi.GetComponent<List_PureWordsItem>().Init("", "上周参加" + GameData.DicPlayerOperation[ot] + "次最终面试", true);
                        ListItems.Add(objsi);
                        objsi.transform.localScale = new Vector3(.1f, .1f, .1f);
                        objsi.transform.DOScale(new Vector3(1, 1, 1), .5f);

                        foreach (int si in GameData.ListFinalInterview)
                        {
                            float siR = Random.Range(0f, 1f);
                            string cn = TCompany.Instance.DicCache[si].Name;
                            // A true result moves the company to SendOffer and also builds a new
                            // offer from option 4, tagged with this company.
                            if (GameData.DicCompanyOperationResult[si])
                            {
                                if (GameData.DicCompanyOperation.ContainsKey(si))
                                {
                                    GameData.DicCompanyOperation[si] = CompanyOperationType.SendOffer;
                                }
                                else
                                {
                                    GameData.DicCompanyOperation.Add(si, CompanyOperationType.SendOffer);
                                }

                                EventContentOptionInfo ecoInfo = TEventContentOption.Instance.DicCache[4].Clone();
                                ecoInfo.VarPropertyType = (int)PropertyType.公司;
                                ecoInfo.VarValue = si;
                                // The deadline is one month and seven days after the current game
                                // date, for example from the 10th of one month to the 17th of the
                                // next.
                                ecoInfo.DeadLine = GameData.GameCalendar.AddMonths(1).AddDays(7);
                                ecoInfo.OptionString = ecoInfo.OptionString + ",截止日期<color=#8E2A28>" + ecoInfo.DeadLine.ToString("yyyy年MM月dd日") + "</color>";
                                GameData.AddOffer(ecoInfo);

                                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                                objsi = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                                string str = string.Format("{0}公司面试官对你青睐有加", cn);

                                objsi.GetComponent<List_PureWordsItem>().Init("", str, true);
                                ListItems.Add(objsi);
                                objsi.transform.localScale = new Vector3(.1f, .1f, .1f);
                                objsi.transform.DOScale(new Vector3(1, 1, 1), .5f);
                            }
                            else
                            {
                                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                                objsi = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                                string str = string.Format("{0}公司面试官让你回去等通知", cn);
                                objsi.GetComponent<List_PureWordsItem>().Init("", str, true);
                                ListItems.Add(objsi);
                                objsi.transform.localScale = new Vector3(.1f, .1f, .1f);
                                objsi.transform.DOScale(new Vector3(1, 1, 1), .5f);
                            }
                        }

                        break;
                    case PlayerOperationType.AcceptOffer:
                        GameManager.TrackEvent("PlayerOperationTypeAcceptOffer");
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                        GameObject objao = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                        objao.GetComponent<List_PureWordsItem>().Init("", "确定了录用通知，一件大事终于敲定，心里舒了一口气", true);
                        ListItems.Add(objao);
                        objao.transform.localScale = new Vector3(.1f, .1f, .1f);
                        objao.transform.DOScale(new Vector3(1, 1, 1), .5f);

                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                        objao = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                     
                        objao.GetComponent<List_PureWordsItem>().Init("", "接下来就安心做好毕业设计，顺利毕业", true);

                        ListItems.Add(objao);
                        objao.transform.localScale = new Vector3(.1f, .1f, .1f);
                        objao.transform.DOScale(new Vector3(1, 1, 1), .5f);

                        // Accepting an offer sets pure-content step 7 at level 2.
                        // PureWordsOptionDisplay treats ID 7 by jumping the calendar ahead.
                        GameData.PureContentOptionProgress = 7;
                        GameData.EventContentOptionProgress = 0;
                        GameData.Level = 2;
                        break;
                    case PlayerOperationType.StartCareer:
                        GameManager.TrackEvent("PlayerOperationTypeStartCareer");
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

                        if(isStartCareerSuccess)
                        {
                            GameObject objw = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                            objw.GetComponent<List_PureWordsItem>().Init("", "顺利入职了，接下来要好好努力，通过试用期", true);
                            ListItems.Add(objw);
                            objw.transform.localScale = new Vector3(.1f, .1f, .1f);
                            objw.transform.DOScale(new Vector3(1, 1, 1), .5f);

                            

                            await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                            objw = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                            objw.GetComponent<List_PureWordsItem>().Init("", "听说这次招聘了很多员工，但转正名额只有6个", true);
                            ListItems.Add(objw);
                            objw.transform.localScale = new Vector3(.1f, .1f, .1f);
                            objw.transform.DOScale(new Vector3(1, 1, 1), .5f);

                            await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                            objw = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                            objw.GetComponent<List_PureWordsItem>().Init("", "人事说10周后会对你进行考核", true);
                            ListItems.Add(objw);
                            objw.transform.localScale = new Vector3(.1f, .1f, .1f);
                            objw.transform.DOScale(new Vector3(1, 1, 1), .5f);

                            // Moves the calendar to the next 1 July. The assessment date is set
                            // three months after that, and the current money is saved as
                            // MoneySaved.
                            UpdateStartCareerDate();
                            GameData.KpiDate = GameData.StartCareerDate.AddMonths(3);
                            GameData.MoneySaved = GameData.Money;
                            GameData.EventContentProgress = 0;
                            GameData.PureContentOptionProgress = 8;
                            GameData.EventContentOptionProgress = 0;
                            GameData.Level = 3;
                        }
                        else
                        {
                            GameObject objw = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                            objw.GetComponent<List_PureWordsItem>().Init("", "有点遗憾，第一天就被扫地出门", true);
                            ListItems.Add(objw);
                            objw.transform.localScale = new Vector3(.1f, .1f, .1f);
                            objw.transform.DOScale(new Vector3(1, 1, 1), .5f);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        // Clears the actions and the per-company lists once they have been summarised.
        GameData.ClearPlayerOperation();
        GameData.ListSendResume.Clear();
        GameData.ListFirstInterview.Clear();
        GameData.ListFinalInterview.Clear();
    }

    /// <summary>
    /// Coroutine that only waits duration seconds.
    /// </summary>
    IEnumerator ShowPure(PureContentOptionInfo pcoInfo, float duration)
    {
        yield return new WaitForSeconds(duration);
    }

    /// <summary>
    /// A date before July goes to 1 July of the same year; any other goes to 1 July of the next
    /// year. Month 3 of year Y gives 1 July Y, while month 7 or 9 gives 1 July Y+1.
    /// </summary>
    void UpdateStartCareerDate()
    {
        System.DateTime dt = GameData.GameCalendar;
        if (dt.Month < 7)
        {
            GameData.GameCalendar = new System.DateTime(dt.Year, 7, 1);
        }
        else
        {
            GameData.GameCalendar = new System.DateTime(dt.Year + 1, 7, 1);
        }
        GameData.StartCareerDate = GameData.GameCalendar;
    }

    /// <summary>
    /// Same rule with 20 June as the target. A date such as 25 June stays in its year and so moves
    /// back five days.
    /// </summary>
    void UpdateBiYeDate()
    {
        System.DateTime dt = GameData.GameCalendar;
        if (dt.Month < 7)
        {
            GameData.GameCalendar = new System.DateTime(dt.Year, 6, 20);
        }
        else
        {
            GameData.GameCalendar = new System.DateTime(dt.Year + 1, 6, 20);
        }
    }

    public void UpdateCalendar()
    {
    }

    async UniTask PureWordsOptionDisplay()
    {
        // Shows a chain of plain text lines in the summary window. It starts at
        // PureContentOptionProgress, follows NextOptionID and adds one line every ShowInterval. It
        // stops when a line's NextOptionType is EventOption or EventContent, and stores that
        // line's NextOptionID as the matching progress value.
        OpenWindow(false);
        PureContentOptionInfo pcoInfo = TPureContentOption.Instance.DicCache[GameData.PureContentOptionProgress].Clone();

        // Option 7 also jumps the calendar to 20 June, redraws it and broadcasts a money display
        // of 5000.
        if (pcoInfo.ID == 7)
        {
            UpdateBiYeDate();
            Daily.GetComponent<DailyAni>().Init(GameData.GameCalendar);
            SingletonUnity<NotificationManager>.Instance.Broadcast<int>("MONEY_SHOW", 5000);
        }

        GameObject wordsItem = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);

        string str = pcoInfo.OptionString;
        // A positive VarPropertyType picks the name that fills the placeholder: the player's
        // company or college. Other types leave the text as it is.
        if (pcoInfo.VarPropertyType > 0)
        {
            PropertyType pt = (PropertyType)pcoInfo.VarPropertyType;
            switch (pt)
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
        wordsItem.GetComponent<List_PureWordsItem>().Init(pcoInfo.OptionIcon, str, true);
        wordsItem.transform.localScale = new Vector3(.1f, .1f, .1f);
        wordsItem.transform.DOScale(new Vector3(1f,1f,1f), .5f);

        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));

        ListItems.Add(wordsItem);
        while(true)
        {
            // Follows NextOptionID of the line just shown. If the table has no entry for it, no
            // line is added that round, but the loop still waits ShowInterval.
            if (pcoInfo.NextOptionID != 0)
            {
                if (TPureContentOption.Instance.DicCache.ContainsKey(pcoInfo.NextOptionID))
                {
                    pcoInfo = TPureContentOption.Instance.DicCache[pcoInfo.NextOptionID].Clone();
                    wordsItem = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                    str = pcoInfo.OptionString;
                    if (pcoInfo.VarPropertyType > 0)
                    {
                        PropertyType pt = (PropertyType)pcoInfo.VarPropertyType;
                        switch (pt)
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
                    wordsItem.GetComponent<List_PureWordsItem>().Init(pcoInfo.OptionIcon, str, true);
                    wordsItem.transform.localScale = new Vector3(.1f, .1f, .1f);
                    wordsItem.transform.DOScale(new Vector3(1f, 1f, 1f), .5f);
                    ListItems.Add(wordsItem);
                    // The line that ends the chain is shown before the loop breaks.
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
                }
            }
            await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
        }
    }


    async UniTask EventOptionDisplay()
    {
        // Drops expired offers first, then lists the options of the current event option. Rows are
        // generated only for events with IsRandomOptions set to 1. Afterwards every listed row
        // gets its shine effect and pending company replies are cleared.
        GameData.ClearDeadOffer();

        EventContentOptionInfo ecoInfo = TEventContentOption.Instance.DicCache[GameData.EventContentOptionProgress];

        if (ecoInfo.EventContentID != 0)
        {
            if (TEventContent.Instance.DicCache.ContainsKey(ecoInfo.EventContentID))
            {
                EventContentInfo eventContentInfo = TEventContent.Instance.DicCache[ecoInfo.EventContentID];
                if (eventContentInfo.IsRandomOptions ==1)
                {
                    // The int overload excludes OptionsMax, so with a minimum of 1 and a maximum
                    // of 4 the count is 1 to 3.
                    int randomCount = UnityEngine.Random.Range(eventContentInfo.OptionsMin, eventContentInfo.OptionsMax);
                    //如果剩余空位小于随机出来的选项数
                    if (ListItems.Count + randomCount > 5)
                    {
                        // Total rows are capped at five. With three rows listed and a roll of 4, 3
                        // + 4 > 5, so 5 − 3 = 2 rows are added. With five or more rows it returns
                        // before adding any, which also skips the shine and the clearing below.
                        randomCount = 5 - ListItems.Count;
                        if(randomCount < 1)
                        {
                            return;
                        }
                    }
                        for (int i = 0; i < randomCount; i++)
                    {
                        GameObject optionItem = Instantiate(ListItemPrefab, Content.transform);
                        optionItem.SetActive(false);
                        Vector3 p = optionItem.transform.localPosition;
                        optionItem.transform.localPosition = new Vector3(p.x + 1000, p.y, p.z);
                        // Each row works on its own clone, so the company name and VarValue stay
                        // separate per row.
                        EventContentOptionInfo eTemp = ecoInfo.Clone();
                        string strTemp = eTemp.OptionString;

                        int varValue = 0;
                        int count = TCompany.Instance.output.Length;
                        // The int overload excludes the upper bound, so companyKey falls in 1..count.
                        // It is re-rolled until it differs from every company already listed.
                        int companyKey = Random.Range(1, count + 1);

                        // The company IDs already shown come from GetComId on each listed row.
                        List<int> valueCheck = new List<int>();
                        foreach(GameObject item in ListItems)
                        {
                            valueCheck.Add(item.GetComponent<ListEventOption>().GetComId());
                        }

                        while(valueCheck.Contains(companyKey))
                        {
                            companyKey = Random.Range(1, count + 1);
                        }

                        dicRandom.Add(companyKey, companyKey);
                        // VarValue takes the ID stored in the company table entry for companyKey.
                        varValue = TCompany.Instance.DicCache[companyKey].ID;
                        eTemp.VarValue = varValue;
                        strTemp = string.Format(strTemp, TCompany.Instance.DicCache[companyKey].Name);
                        eTemp.OptionString = strTemp;
                        optionItem.GetComponent<ListEventOption>().Init(eTemp.OptionIcon, strTemp, eTemp, varValue, true, ecoInfo.ButtonString, eTemp.ButtonBg);
                        optionItem.SetActive(true);

                        optionItem.transform.DOLocalMoveX(p.x, .5f);
                        ListItems.Add(optionItem);
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                    }
                }
            }
        }
        // EnableUIShiny is called on every row in ListItems, including offers and company replies
        // listed earlier.
        foreach (GameObject item in ListItems)
        {
            item.GetComponent<ListEventOption>().EnableUIShiny();
        }
        GameData.DicCompanyOperation.Clear();
    }

    private void ShowAlertMsg(int i)
    {
        // Puts the count of unanswered invitations into the alert text, in red.
        TextAlert.text = "你本周获得了<color=red>" + i + "</color>个面试邀请的机会，要放弃吗？";
    }

    bool isAcceptOffer = false;

    public void Continue()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        // Hidden at once so a second tap cannot start NextInfo twice. Init or CloseAlertNode shows
        // it again.
        ContinueButton.SetActive(false);
        GameManager.TrackEvent("PlayerOperationTypeContinue");
        NextInfo();
    }

    void AcceptOffer()
    {
        // Cleared again only by a failed start-career chat, so while an accepted offer stands the
        // unfinished-interview alert no longer appears.
        isAcceptOffer = true;
        NextInfo();
    }

    public void CloseAlertNode()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        // Dismisses the alert without moving on. The rows stay and Continue reappears so the
        // player can answer the invitations.
        AlertNode.transform.DOScale(new Vector3(.1f, .1f, .1f), .1f).OnComplete(() => AlertNode.SetActive(false));
        ContinueButton.SetActive(true);
    }

    public void ConfirmAlertNode()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        // Accepts leaving the invitations unanswered and calls Fresh directly, skipping the check
        // and the mask fade-in in NextInfo.
        AlertNode.transform.DOScale(new Vector3(.1f, .1f, .1f), .1f).OnComplete(() => AlertNode.SetActive(false));
        Fresh();
    }

    public async UniTaskVoid NextInfo()
    {
        // Reached from Continue and from the ACCEPT_OFFER, START_CAREER and START_CAREER_FAILED
        // handlers. Unless an offer has been accepted, any open interview row stops it with an
        // alert. Otherwise it fades the mask in and waits 0.6 s so the 0.5 s fade has finished.
        // Then it branches on EventContentProgress: 7 opens the start-career interview chat, 8
        // shows the start-of-job summary once and afterwards opens event chats, and anything else
        // calls Fresh.
        if(!isAcceptOffer)
        {
            int unfinishedInterviews = HowManyInterviewNotFinished();
            if (unfinishedInterviews > 0)
            {
                AlertNode.SetActive(true);
                AlertNode.transform.localScale = new Vector3(.1f, .1f, .1f);
                AlertNode.transform.DOScale(new Vector3(1f, 1f, 1f), .1f);
                ShowAlertMsg(unfinishedInterviews);
                return;
            }
        }
        

        mask.gameObject.SetActive(true);
        mask.DOFade(1f, 0.5f).SetEase(Ease.OutCubic);
        await UniTask.Delay(TimeSpan.FromSeconds(0.6f));
        if (GameData.EventContentProgress == 7 )
        {
            foreach (GameObject item in ListItems)
            {
                DestroyImmediate(item.gameObject);
            }
            ListItems.Clear();

            // Event content 5 is passed to the interview chat together with StartCareer and the
            // player's company. The rows are destroyed first because the page is being left.
            EventContentInfo eclInfo = TEventContent.Instance.DicCache[5];
            SingletonUnity<UIManager>.Instance.SwitchPage("Page_Chat_Interview", new object[] { PlayerOperationType.StartCareer, eclInfo.ID, GameData.CompanyId,  string.Empty });
            
            mask.DOFade(0f, 0.5f).SetEase(Ease.InCubic);
            mask.gameObject.SetActive(false);
        }
        else if(GameData.EventContentProgress == 8)
        {
            mask.DOFade(0f, 0.5f).SetEase(Ease.InCubic);
            await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
            mask.gameObject.SetActive(false);
            Debug.Log("====GameData.EventContentProgress == 8===");
            // isShowStartCareer belongs to the page instance and starts false. The start-of-job
            // summary plays on the first progress-8 step, and later steps go to the chat page.
            if (!isShowStartCareer)
            {
                foreach (GameObject item in ListItems)
                {
                    DestroyImmediate(item.gameObject);
                }
                ListItems.Clear();
                Debug.Log("====isShowStartCareer == false ===");
                isShowStartCareer = true;
                if (isStartCareerSuccess)
                {
                    Debug.Log("====StartCareerSuccess=====");
                    GameObject objw = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                    objw.GetComponent<List_PureWordsItem>().Init("", "顺利入职了，接下来要好好努力，通过试用期", true);
                    ListItems.Add(objw);
                    objw.transform.localScale = new Vector3(.1f, .1f, .1f);
                    objw.transform.DOScale(new Vector3(1, 1, 1), .5f);


                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                    objw = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                    objw.GetComponent<List_PureWordsItem>().Init("", "听说这次招聘了很多员工，但转正名额只有6个", true);
                    ListItems.Add(objw);
                    objw.transform.localScale = new Vector3(.1f, .1f, .1f);
                    objw.transform.DOScale(new Vector3(1, 1, 1), .5f);

                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
                    objw = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                    objw.GetComponent<List_PureWordsItem>().Init("", "人事说10周后会对你进行考核", true);
                    ListItems.Add(objw);
                    objw.transform.localScale = new Vector3(.1f, .1f, .1f);
                    objw.transform.DOScale(new Vector3(1, 1, 1), .5f);

                    // Same setup as the StartCareer summary in ShowPlayerOperation, except that
                    // PromotionDate is also set to the start date and the pure-content step is 9.
                    // Continue is shown here because no rebuild follows.
                    UpdateStartCareerDate();
                    GameData.KpiDate = GameData.StartCareerDate.AddMonths(3);
                    GameData.PromotionDate = GameData.StartCareerDate;
                    GameData.MoneySaved = GameData.Money;
                    GameData.EventContentProgress = 8;
                    GameData.PureContentOptionProgress = 9;
                    GameData.EventContentOptionProgress = 0;
                    GameData.Level = 3;

                    ContinueButton.SetActive(true);
                }
                else
                {
                    GameObject objw = Instantiate(ListPureWordsItemPrefab, SummaryContent.transform);
                    objw.GetComponent<List_PureWordsItem>().Init("", "有点遗憾，第一天就被扫地出门", true);
                    ListItems.Add(objw);
                    objw.transform.localScale = new Vector3(.1f, .1f, .1f);
                    objw.transform.DOScale(new Vector3(1, 1, 1), .5f);
                }
            }
            else
            {
                Debug.Log("====跳转到PAGE_CHAT_EVENT=====");
                // Takes the event at EventContentIndex for the current level; Page_Chat_Event
                // advances the index when the chat ends. The indexer throws once the index passes
                // the list length.
                int next = GameData.DicEventContent[GameData.Level][GameData.EventContentIndex];
                SingletonUnity<UIManager>.Instance.SwitchPage("Page_Chat_Event", new object[] {next});
                mask.DOFade(0f, 0.5f).SetEase(Ease.InCubic);
                mask.gameObject.SetActive(false);
            }
         }
        else
        {
            Fresh();
        }
    }

    async UniTaskVoid Fresh()
    {
        // Init is not awaited. It runs synchronously until its first pending delay, so isSummary
        // already holds this rebuild's value when it is checked below.
        Init();
        

        if (!isSummary)
        {
            // Init drew the calendar with the old date, so it is redrawn after the seven-day step.
            GameData.GameCalendar = GameData.GameCalendar.AddDays(7);
            Daily.GetComponent<DailyAni>().Init(GameData.GameCalendar);
        }
        // Whole days divided by 365 with integer division, ignoring leap days: 7,305 days gives
        // 20.
        int age = (GameData.GameCalendar - GameData.PlayerBorn).Days / 365;
        GameData.PlayerAge = age;
        TextAge.text = age.ToString();

        mask.DOFade(0f, 0.5f).SetEase(Ease.InCubic);
        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval));
        mask.gameObject.SetActive(false);
    }

    

    public void ResetAni()
    {
        Daily.GetComponent<Animator>().Play(null);
    }

    private void OnDestroy()
    {
        // Any exception while unregistering is swallowed, so destruction carries on.
        try
        {
            SingletonUnity<NotificationManager>.Instance.RemoveListener("LEVEL_UP", LevelUp);
        SingletonUnity<NotificationManager>.Instance.RemoveListener("ACCEPT_OFFER", AcceptOffer);
        SingletonUnity<NotificationManager>.Instance.RemoveListener("START_CAREER", StartCareer);
        SingletonUnity<NotificationManager>.Instance.RemoveListener("START_CAREER_FAILED", StartCareerFailed);
        }
        catch
        {

        }
    }
}
