/*
 * Drives the weekly work screen of a career game: a header with company, job, salary, age and
 * calendar, and below it a scrolling list of animated text lines and side-event cards. Open resets
 * the page through Init and may first replay the result of a finished event, then hooks the page
 * to notifications for finished events, level-ups and side events. Each Continue press runs
 * NextInfo, which covers the page with a mask, rebuilds it and takes the first matching step: a
 * pending fast promotion, a pending review result, payday, the review meeting or its countdown.
 * When NextInfo gets past the promotion, payday and meeting steps, it moves the calendar on a week
 * and either shows a quiet-week line or opens the chat event page. The promotion flags live in
 * fields, so one press can decide what the next press does.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ByteDance.Union;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Random = UnityEngine.Random;

public class Page_WorkEvent : BasePage
{
    [Header("玩家名")] public TMP_Text PlayerName;
    [Header("公司名")] public TMP_Text TextCompany;
    [Header("岗位")] public TMP_Text TextJob;
    [Header("薪水")] public TMP_Text TextSalary;
    [Header("年龄")] public TMP_Text TextAge;

    public Image mask;

    [Header("头像")]
    [Header("公司LOGO")] public GameObject CompanyLogo;
    public GameObject Head;

    [Header("事件内容节点")]
    public GameObject Content;

    public GameObject ListPureWordsItemPrefab;
    public GameObject ListItemPrefab;
    public GameObject ListEventPrefab;
    public GameObject ListAttachEventPrefab;

    [Header("日历")]
    public GameObject Daily;

    public TMP_Text DailyTitle;
    public GameObject ContinueButton;
    public Image AlertBg;
    public Image AlertIcon;
    public TMP_Text AlertText;

    /// <summary>
    /// Holds every line and card spawned into Content, so Init can destroy them all before the page
    /// is rebuilt.
    /// </summary>
    public List<GameObject> ListItems;

    /// <summary>
    /// Seconds waited between lines. Most await points in this class use it, and the review steps
    /// wait twice as long after their last line.
    /// </summary>
    public const float ShowInterval = 0.7f;

    /// <summary>
    /// Emptied on every Init; no other shown code reads or writes it.
    /// </summary>
    public Dictionary<int, int> dicRandom = new Dictionary<int, int>();

    /// <summary>
    /// Property id to signed change, as passed by the three-argument Open and listed by Init after
    /// the event summary.
    /// </summary>
    private Dictionary<int, int> dicPropertyChanged = new Dictionary<int, int>();

    private EventContentInfo eventContentConfig = new EventContentInfo();
    private bool hasMustDoneEvent;
    /// <summary>
    /// Nonzero only between a three-argument Open and the Init it triggers. That Init resets it to
    /// 0, so later calls skip the event summary.
    /// </summary>
    private int eventContentId;
    private bool isSummary = true;
    private bool isEventSuccess;
    private bool isMonthChanged;
    private bool isYearChanged;
    /// <summary>
    /// Set when the review meeting has been shown. The next NextInfo then judges the promotion
    /// against the next level's requirements.
    /// </summary>
    private bool isPromotion;
    /// <summary>
    /// Set when every property is at least 120% of the next level's requirement. The next NextInfo
    /// then promotes at once.
    /// </summary>
    private bool isSpeedPromotion;

    private void Awake()
    {
        Debug.Log("====Page_WorkEvent=Awake====");
    }

    /// <summary>
    /// Accepts three call shapes: (event id, success flag, property changes) to replay an event
    /// result, one string to show as the opening line, or anything else to show the default
    /// greeting.
    /// </summary>
    public override void Open(params object[] args)
    {
        base.Open(args);
        Debug.Log("==Page_WorkEvent=Open==" + args.Length);
        if (args.Length == 3)
        {
            // These fields must be set before Init, because Init reads them to decide whether to
            // list the event's outcome.
            eventContentId = (int) args[0];
            eventContentConfig = TEventContent.Instance.DicCache[eventContentId];
            isEventSuccess = (bool) args[1];
            dicPropertyChanged = (Dictionary<int, int>) args[2];
            // Init is async void, so Open carries on while the summary lines are still appearing
            // one by one.
            Init();
        }
        else if (args.Length == 1)
        {
            Init();
            if (mask.IsActive())
            {
                mask.DOFade(0, 0.5f).SetEase(Ease.InCubic);
                mask.gameObject.SetActive(false);
            }

            // Each opening line starts at a tenth of its size and grows to full size over half a
            // second, the same pop-in used for every text line here.
            var word = (string) args[0];
            var wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
            wobj.GetComponent<List_PureWordsItem>().Init("", word);
            wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
            ListItems.Add(wobj);
        }
        else
        {
            Init();
            if (mask != null && mask.IsActive())
            {
                mask.DOFade(0, 0.5f).SetEase(Ease.InCubic);
                mask.gameObject.SetActive(false);
            }

            var wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
            wobj.GetComponent<List_PureWordsItem>().Init("", "又是新的一天，看我王蓝莓继续升职加薪！");
            wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
            ListItems.Add(wobj);
        }

        // Listeners are added on every Open and removed only in OnDestroy; the level-up and
        // side-event ones are taken off first, so that one broadcast runs once however often the
        // page opened.
        SingletonUnity<NotificationManager>.Instance
            .AddListener<int>("EVENT_DONE", EventDone);
        SingletonUnity<NotificationManager>.Instance
            .RemoveListener("LEVEL_UP", LevelUp);
        SingletonUnity<NotificationManager>.Instance
            .AddListener("LEVEL_UP", LevelUp);
        SingletonUnity<NotificationManager>.Instance
            .RemoveListener<int>("SHOOT_ATTACHEVENT_ID", ShowAttachEvent);
        SingletonUnity<NotificationManager>.Instance
            .AddListener<int>("SHOOT_ATTACHEVENT_ID", ShowAttachEvent);

        GameManager.TrackEvent("PageWorkEventOpen");
    }
    
    /// <summary>
    /// Listener for EVENT_DONE. Only events whose EventType is 0 clear the must-do flag, and other
    /// types leave it as it is.
    /// </summary>
    void EventDone(int eventContentId)
    {
        if (TEventContent.Instance.DicCache[eventContentId].EventType == 0)
        {
            hasMustDoneEvent = false;
        }
    }

    /// <summary>
    /// Listener for LEVEL_UP. It refreshes the job title from the current JobId and reports the new
    /// level both as a tracking event and to the SDK log service.
    /// </summary>
    void LevelUp()
    {
        TextJob.text =
            TJobType.Instance.DicCache[GameData.JobId].Name;
        GameManager.TrackEvent("LevelUp"+GameData.Level);
        ByteDance.Union.LGSDKCore.AppLogService.SetUserLevel(GameData.Level.ToString());
    }

    /// <summary>
    /// Listener for SHOOT_ATTACHEVENT_ID. The card is kept inactive while it is moved 1000 units to
    /// the right and initialised, then shown and slid back to its layout spot over 0.5 seconds.
    /// </summary>
    void ShowAttachEvent(int attachId)
    {
        Debug.Log("===ShowAttachEvent===");
        var eobj = Instantiate(ListAttachEventPrefab, Content.transform);
        eobj.SetActive(false);
        var localPosition = eobj.transform.localPosition;
        eobj.transform.localPosition =
            new Vector3(localPosition.x + 1000, localPosition.y,
                localPosition.z);
        eobj.GetComponent<ListAttachEvent>().Init(attachId);
        eobj.SetActive(true);
        eobj.transform.DOLocalMoveX(localPosition.x, 0.5f);
        ListItems.Add(eobj);
    }

    /// <summary>
    /// Clears the list and refills the header from GameData synchronously. Only when an event id is
    /// pending does it then, with a delay before each, add the good or bad summary, one line per
    /// nonzero property change and a side-event card for the player's level.
    /// </summary>
    public async void Init()
    {
        var dt = TDailyTittle.Instance;
        var dtLength = dt.output.Length;
        // Picks a random daily title index in the range 0 to the number of titles, less one.
        var titleIndex = Random.Range(0, dtLength);
        DailyTitle.text = dt.output[titleIndex].Content;

        // Shows the continue button again, which Continue hid for the run of NextInfo.
        ContinueButton.SetActive(true);
        foreach (var item in ListItems)
        {
            // Destroyed immediately, not at frame end, so the old lines are gone before new ones
            // go under Content.
            DestroyImmediate(item.gameObject);
        }

        ListItems.Clear();

        dicRandom.Clear();

        var iconName = TCompany.Instance.DicCache[GameData.CompanyId].Icon;
        CompanyLogo.GetComponent<Image>().sprite =
            SingletonUnity<SpriteManager>.Instance.GetSprite_ui(iconName);
        Daily.GetComponent<DailyAni>().Init(GameData.GameCalendar);
        TextCompany.text = TCompany.Instance.DicCache[GameData.CompanyId].Name + "公司";
        TextJob.text = TJobType.Instance.DicCache[GameData.JobId].Name;
        TextSalary.text = GameData.Salary + "/月";
        var dtAge = GameData.GameCalendar.Subtract(GameData.StartCareerDate);
        // Whole years since the career start plus 22. For example, 800 days gives 800 / 365 = 2,
        // so 24 is shown.
        var age = dtAge.Days / 365;
        TextAge.text = (22 + age) + "岁";
        var headName = TAvatar.Instance.DicCache[GameData.AvatarId].HeadImgName;
        Head.GetComponent<Image>().sprite =
            SingletonUnity<SpriteManager>.Instance.GetSprite_ui(headName);
        PlayerName.text = "王蓝莓";

        // Nothing is pending for a plain reset, so the summary and side event are skipped.
        if (this.eventContentId == 0)
        {
            return;
        }

        // Cleared before the first await, so a second Init started while this one waits still
        // returns early.
        this.eventContentId = 0;
        if (isEventSuccess)
        {
            await ShowPureItem(eventContentConfig.GoodSummary);
        }
        else
        {
            await ShowPureItem(eventContentConfig.BadSummary);
        }

        if (dicPropertyChanged.Keys.Count > 0)
        {
            foreach (var key in dicPropertyChanged.Keys)
            {
                // Entries with a change of 0 get no line.
                if (dicPropertyChanged[key] != 0)
                {
                    string str = "你的" + TPropertyType.Instance.DicCache[key].Name;
                    if (dicPropertyChanged[key] > 0)
                    {
                        str += "提高了";
                    }
                    else
                    {
                        str += "降低了";
                    }

                    // The sign picks the raised or lowered wording and the magnitude is written
                    // without its sign. For example, -3 gives the lowered wording followed by 3
                    // and the unit name.
                    str += Math.Abs(dicPropertyChanged[key]) +
                           TPropertyType.Instance.DicCache[key].Unit;

                    await ShowPureItem(str);
                }
            }
        }

        if (Random.Range(0, 1f) < 1f)
        {
            var eobj = Instantiate(ListAttachEventPrefab, Content.transform);
            eobj.SetActive(false);
            var localPosition = eobj.transform.localPosition;
            eobj.transform.localPosition =
                new Vector3(localPosition.x + 1000, localPosition.y,
                    localPosition.z);
            // The side event is drawn uniformly from the id list for the current level, so that
            // level needs a list in DicEventContentAttach.
            var dea = GameData.DicEventContentAttach;
            var attachCount = dea[GameData.Level].Count;
            var attachIndex = Random.Range(0, attachCount);
            var eaId = dea[GameData.Level][attachIndex];
            eobj.GetComponent<ListAttachEvent>().Init(eaId);
            eobj.SetActive(true);
            eobj.transform.DOLocalMoveX(localPosition.x, 0.5f);
            ListItems.Add(eobj);
        }
    }

    async UniTask ShowPureItem(string text)
    {
        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false,
            PlayerLoopTiming.Update);
        var wordsItem = Instantiate(ListPureWordsItemPrefab, Content.transform);
        wordsItem.GetComponent<List_PureWordsItem>().Init("", text);
        wordsItem.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        wordsItem.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        ListItems.Add(wordsItem);
    }

    IEnumerator ShowPure(PureContentOptionInfo pcoInfo, float duration)
    {
        Debug.Log("======ShowPure======" + duration);
        yield return new WaitForSeconds(duration);
    }

    /// <summary>
    /// Shows the line for the current option, then follows NextOptionID from option to option, one
    /// per interval. It stores the next id as the event option or event content progress and stops
    /// once an option's NextOptionType says it leads to one of those.
    /// </summary>
    async UniTask PureWordsOptionDisplay()
    {
        var pcoInfo = TPureContentOption.Instance.DicCache[GameData.PureContentOptionProgress].Clone();
        var wordsItem = Instantiate(ListPureWordsItemPrefab, Content.transform);
        var str = pcoInfo.OptionString;
        // A positive VarPropertyType puts the company name or college name into the {0} slot of
        // the option string. Other types leave the text unformatted.
        if (pcoInfo.VarPropertyType > 0)
        {
            var propertyType = (PropertyType) pcoInfo.VarPropertyType;
            switch (propertyType)
            {
                case PropertyType.公司:
                    str = string.Format(str,
                        TCompany.Instance.DicCache[GameData.CompanyId].Name);
                    break;
                case PropertyType.学校:
                    str = string.Format(str,
                        TCollege.Instance.DicCache[GameData.CollegeId].Name);
                    break;
            }
        }

        wordsItem.GetComponent<List_PureWordsItem>().Init(pcoInfo.OptionIcon,
            str);
        wordsItem.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        wordsItem.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
        ListItems.Add(wordsItem);
        while (true)
        {
            // Moves on only while the next id is nonzero and present in the option table.
            if (pcoInfo.NextOptionID != 0 &&
                TPureContentOption.Instance.DicCache.ContainsKey(pcoInfo.NextOptionID))
            {
                pcoInfo = TPureContentOption.Instance.DicCache[pcoInfo.NextOptionID].Clone();
                wordsItem = Instantiate(ListPureWordsItemPrefab, Content.transform);
                str = pcoInfo.OptionString;
                if (pcoInfo.VarPropertyType > 0)
                {
                    var propertyType = (PropertyType) pcoInfo.VarPropertyType;
                    switch (propertyType)
                    {
                        case PropertyType.公司:
                            str = string.Format(str,
                                TCompany.Instance.DicCache[GameData.CompanyId].Name);
                            break;
                        case PropertyType.学校:
                            str = string.Format(str,
                                TCollege.Instance.DicCache[GameData.CollegeId].Name);
                            break;
                    }
                }

                wordsItem.GetComponent<List_PureWordsItem>()
                    .Init(pcoInfo.OptionIcon, str);
                wordsItem.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wordsItem.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wordsItem);
                if (pcoInfo.NextOptionType == (int) NextOptionType.EventOption)
                {
                    GameData.EventContentOptionProgress = pcoInfo.NextOptionID;
                    break;
                }

                if (pcoInfo.NextOptionType == (int) NextOptionType.EventContent)
                {
                    GameData.EventContentProgress = pcoInfo.NextOptionID;
                    break;
                }
            }
            await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
        }
    }

    IEnumerator SwitchPromotionPage(float duration)
    {
        yield return new WaitForSeconds(duration);
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_PromotionSuccess");
    }

    IEnumerator SwitchPromotionFailedPage(float duration)
    {
        yield return new WaitForSeconds(duration);
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_PromotionFailed");
    }

    /// <summary>
    /// Button handler. The button hides so NextInfo can't be started twice, and Init, called inside
    /// NextInfo, shows it again.
    /// </summary>
    public void Continue()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        ContinueButton.SetActive(false);
        GameManager.TrackEvent("PlayerOperationTypeWorkEventContinue");
        NextInfo();
    }

    /// <summary>
    /// Moves to the default next job and its review deadline, then raises the level. A job with no
    /// next job (id 0) opens the victory page instead, and the deadline changes only when the next
    /// id is a key in the job table.
    /// </summary>
    void PromotionSuccess(int nextLevel)
    {
        var jobInfo = TJobType.Instance.DicCache[GameData.JobId];
        if (jobInfo.DefautNextJobID != 0)
        {
            GameData.JobId = jobInfo.DefautNextJobID;
        }
        else
        {
            SingletonUnity<UIManager>.Instance.SwitchPage("Page_GameVictory");
        }

        if (TJobType.Instance.DicCache.ContainsKey(jobInfo.DefautNextJobID))
        {
            var nextJobInfo = TJobType.Instance.DicCache[jobInfo.DefautNextJobID];
            // The next review falls the job's competition duration in months after today. For
            // example, a duration of 3 set on 5 January gives 5 April.
            GameData.KpiDate = GameData.GameCalendar.AddMonths(nextJobInfo.DurationOfCompetition);
        }

        // Runs even after the victory page has been requested.
        GameData.LevelUp(nextLevel); 
    }


    public void OpenSetting()
    {
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_Settings");
    }

    /// <summary>
    /// Fire-and-forget handler for one Continue press. The mask fades in over the page and the page
    /// is rebuilt after one interval; each branch that returns early leaves the calendar where it
    /// is.
    /// </summary>
    public async UniTaskVoid NextInfo()
    {
        mask.gameObject.SetActive(true);
        mask.DOFade(1, 0.5f).SetEase(Ease.OutCubic);

        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);

        Init();

        var nextLevel = GameData.Level + 1;
        // A fast promotion found on the previous press is carried out now, before any other check.
        if (isSpeedPromotion)
        {
            isSpeedPromotion = false;
            PromotionSuccess(nextLevel);
            StartCoroutine(SwitchPromotionPage(0.1f));
        }
        else
        {
            var studyPower = GameData.GetProperty((int) PropertyType.学力);
            var businessPower = GameData.GetProperty((int) PropertyType.事务力);
            var conversationPower = GameData.GetProperty((int) PropertyType.会话力);
            var influencePower = GameData.GetProperty((int) PropertyType.影响力);
            var charmPower = GameData.GetProperty((int) PropertyType.魅力);
            PlayerLevelInfo nextLevelInfo = null;

            // With no row for the next level, the fast-promotion and review checks are skipped and
            // the flow goes on to payday.
            if (TPlayerLevel.Instance.DicCache.ContainsKey(nextLevel))
            {
                nextLevelInfo = TPlayerLevel.Instance.DicCache[nextLevel];
                Debug.Log("===l.StudyPower=" + nextLevelInfo.StudyPower + "====" + studyPower);
                Debug.Log("===l.BussinessPower=" + nextLevelInfo.BussinessPower + "====" + businessPower);
                Debug.Log("===l.ConversationPower=" + nextLevelInfo.ConversationPower + "====" + conversationPower);
                Debug.Log("===l.InfluencePower=" + nextLevelInfo.InfluencePower + "====" + influencePower);
                Debug.Log("===l.CharmPower=" + nextLevelInfo.CharmPower + "====" + charmPower);
                // Integer math, so each requirement is raised by 20% and rounded down. For
                // example, 47 * 120 / 100 = 56, so 56 or more passes. All five properties must
                // pass.
                if (nextLevelInfo.StudyPower * 120 /100 <= studyPower && nextLevelInfo.BussinessPower*120/100 <= businessPower
                                              && nextLevelInfo.ConversationPower*120/100 <= conversationPower &&
                                              nextLevelInfo.InfluencePower*120/100 <= influencePower && nextLevelInfo.CharmPower*120/100 <= charmPower)
                {
                    Debug.Log("====提前晋升====");
                    isSpeedPromotion = true;
                    // The list was just cleared by Init, so this uncovers the page before the
                    // lines appear.
                    if (ListItems.Count == 0)
                    {
                        mask.DOFade(0, 0.5f).SetEase(Ease.InCubic);
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
            
                        mask.gameObject.SetActive(false);
                    }
                    var wobj =  Instantiate(ListPureWordsItemPrefab, Content.transform);
                    wobj.GetComponent<List_PureWordsItem>().Init("", "由于你最近表现非常突出");
                    wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                    ListItems.Add(wobj);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                     wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                    wobj.GetComponent<List_PureWordsItem>().Init("", "上层决定提前将你晋升");
                    wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                    ListItems.Add(wobj);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                     wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                    wobj.GetComponent<List_PureWordsItem>().Init("", "你升职了！");
                    wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                    ListItems.Add(wobj);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                    // Returns with isSpeedPromotion set, so the promotion itself happens on the
                    // next press.
                    return;
                }
            }
            

            // Set by the review meeting branch. It is cleared here, so a review result is judged
            // only once.
            if (isPromotion)
            {
                isPromotion = false;
                if (nextLevelInfo!=null)
                {
                    // At the review, each of the five properties must reach the next level's
                    // requirement exactly, with no margin. Any one short opens the failure page.
                    if (nextLevelInfo.StudyPower <= studyPower && nextLevelInfo.BussinessPower <= businessPower
                                                  && nextLevelInfo.ConversationPower <= conversationPower &&
                                                  nextLevelInfo.InfluencePower <= influencePower && nextLevelInfo.CharmPower <= charmPower)
                    {
                        PromotionSuccess(nextLevel);
                        StartCoroutine(SwitchPromotionPage(0.1f));
                        return;
                    }
                    else
                    {
                        StartCoroutine(SwitchPromotionFailedPage(0.1f));
                        return;
                    }
                }
            }

            var calendar = GameData.GameCalendar;
            // Payday is the 10th of the current month, and salary is paid on the first press on or
            // after it while IsGetSalary is still false.
            var settlementDate = new DateTime(calendar.Year, calendar.Month, 10);
            if (!GameData.IsGetSalary && GameData.GameCalendar >= settlementDate)
            {
                // No pay in the first 30 days of the career.
                if (GameData.GameCalendar.Subtract(GameData.StartCareerDate).Days > 30)
                {
                    if (ListItems.Count == 0)
                    {
                        mask.DOFade(0, 0.5f).SetEase(Ease.InCubic);
                        await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);

                        mask.gameObject.SetActive(false);
                    }

                    int income = GameData.Salary;
                    // 80% of salary counts as spending, in integer math. For example, 5000 gives a
                    // cost of 4000 and 1000 saved, and only the saved part is broadcast as a money
                    // change.
                    int cost = income * 80 / 100;
                    int left = income - cost;
                    var wobj =  Instantiate(ListPureWordsItemPrefab, Content.transform);
                    wobj.GetComponent<List_PureWordsItem>().Init("", "这个月工资收入" + income);
                    wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                    ListItems.Add(wobj);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                    wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                    wobj.GetComponent<List_PureWordsItem>().Init("", "本月消费了" + cost);
                    wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                    ListItems.Add(wobj);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                    wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                    wobj.GetComponent<List_PureWordsItem>().Init("", "很开心，银行存款增加" + left);
                    wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                    ListItems.Add(wobj);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                    SingletonUnity<NotificationManager>.Instance
                        .Broadcast("PROPERTY_CHANGED", (int) PropertyType.金钱, left);
                    // Set after the broadcast. Paying returns without moving the calendar, so the
                    // next press goes on to the review checks for the same day.
                    GameData.IsGetSalary = true;
                    return;
                }
            }
            

            // Countdown thresholds before the review date. For example, a review on 30 March gives
            // 8, 15 and 22 March for kpiDate4, kpiDate3 and kpiDate2.
            var kpiDate4 = GameData.KpiDate.AddDays(-22);
            var kpiDate3 = GameData.KpiDate.AddDays(-15);
            var kpiDate2 = GameData.KpiDate.AddDays(-8);

            Debug.Log("=====GameCalendar===" + GameData.GameCalendar);
            Debug.Log("=====KPIDATE===" + GameData.KpiDate);
            // On or after the review date, the meeting lines are shown and isPromotion is set, so
            // the next press gives the result. The calendar does not move this time.
            if (GameData.GameCalendar >= GameData.KpiDate)
            {
                if (ListItems.Count == 0)
                {
                    mask.DOFade(0, 0.5f).SetEase(Ease.InCubic);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                    mask.gameObject.SetActive(false);
                }

                var wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>()
                    .Init("", "考核大会召开了，所有人都汇报了这段时间的成果");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                 wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>().Init("", "你最近的表现引起了上层激烈的讨论");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>().Init("", "最终的结果会是什么呢？");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval * 2), false, PlayerLoopTiming.Update);
                isPromotion = true;
                return;
            }
            else if (GameData.GameCalendar > kpiDate2)
            {
                if (ListItems.Count == 0)
                {
                    mask.DOFade(0, 0.5f).SetEase(Ease.InCubic);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                    mask.gameObject.SetActive(false);
                }

                var wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>().Init("", "考核大会还剩一周就要召开了");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>().Init("", "你对自己很有信心");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval * 2), false, PlayerLoopTiming.Update);
            }
            else if (GameData.GameCalendar > kpiDate3)
            {
                if (ListItems.Count == 0)
                {
                    mask.DOFade(0, 0.5f).SetEase(Ease.InCubic);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                    mask.gameObject.SetActive(false);
                }

                var wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>().Init("", "考核大会还剩二周就要召开了");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>().Init("", "要继续保持状态");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval * 2), false, PlayerLoopTiming.Update);
            }
            else if (GameData.GameCalendar > kpiDate4)
            {
                if (ListItems.Count == 0)
                {
                    mask.DOFade(0, 0.5f).SetEase(Ease.InCubic);
                    await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                    mask.gameObject.SetActive(false);
                }

                var wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>().Init("", "考核大会还剩三周就要召开了");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);
                wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>().Init("", "能不能转正就靠接下来的表现了");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
                await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval * 2), false, PlayerLoopTiming.Update);
            }

            // Each press that gets this far moves the game one week on; calendar still holds the
            // date before the step.
            GameData.GameCalendar = GameData.GameCalendar.AddDays(7);
            // The pay flag resets when the month number changes after the 7-day step. This opens the
            // next month's payday.
            if (GameData.GameCalendar.Month != calendar.Month)
            {
                GameData.IsGetSalary = false;
            }

            Daily.GetComponent<DailyAni>().Init(GameData.GameCalendar);
            // Here the age is counted from PlayerBorn, not from the career start, and is stored in
            // GameData.
            var dtAge = (GameData.GameCalendar - GameData.PlayerBorn);
            var age = dtAge.Days / 365;
            GameData.PlayerAge = age;
            TextAge.text = age.ToString();
            // About one week in ten passes quietly; otherwise the event for the current level and
            // EventContentIndex becomes the progress and the chat event page opens.
            if (Random.Range(0f, 1f) < 0.1f)
            {
                Debug.Log("===这周没有发生什么特别的事===");
                var wobj = Instantiate(ListPureWordsItemPrefab, Content.transform);
                wobj.GetComponent<List_PureWordsItem>().Init("", "这周没有发生什么特别的事");
                wobj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                wobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                ListItems.Add(wobj);
            }
            else
            {
                Debug.Log("==GameData.Level==" + GameData.Level);
                Debug.Log("==GameData.EventContentIndex==" + GameData.EventContentIndex);
                var ecId = GameData.DicEventContent[GameData.Level][GameData.EventContentIndex];
                GameData.EventContentProgress = ecId;
                SingletonUnity<UIManager>.Instance.SwitchPage("Page_Chat_Event", ecId);
            }

            // Runs on both paths, so the mask is lifted whether the page stays or has switched.
            mask.DOFade(0, 0.5f).SetEase(Ease.InCubic);
            await UniTask.Delay(TimeSpan.FromSeconds(ShowInterval), false, PlayerLoopTiming.Update);

            mask.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fades the alert background, icon and text in together over 0.5 seconds, holds for 3 seconds,
    /// then fades them out together, about 4 seconds in all.
    /// </summary>
    public void PlayAlertAni()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(AlertBg.DOFade(1, 0.5f).SetEase(Ease.Linear));
        sequence.Join(AlertIcon.DOFade(1, 0.5f).SetEase(Ease.Linear));
        sequence.Join(AlertText.DOFade(1, 0.5f).SetEase(Ease.Linear));
        sequence.AppendInterval(3f);
        sequence.Append(AlertBg.DOFade(0, 0.5f).SetEase(Ease.Linear));
        sequence.Join(AlertIcon.DOFade(0, 0.5f).SetEase(Ease.Linear));
        sequence.Join(AlertText.DOFade(0, 0.5f).SetEase(Ease.Linear));
        sequence.Play();
    }

    public void ResetAni()
    {
        Daily.GetComponent<Animator>().Play(null);
    }

    /// <summary>
    /// Removes the three notification listeners. Any exception is swallowed so destruction goes on.
    /// </summary>
    private void OnDestroy()
    {
        try
        {
            SingletonUnity<NotificationManager>.Instance
                .RemoveListener<int>("SHOOT_ATTACHEVENT_ID", ShowAttachEvent);
            SingletonUnity<NotificationManager>.Instance
                .RemoveListener<int>("EVENT_DONE", EventDone);
            SingletonUnity<NotificationManager>.Instance
                .RemoveListener("LEVEL_UP", LevelUp);
        }
        catch
        {
            // ignored
        }
    }

    public void ButtonRanking()
    {
        Debug.Log("===ButtonRanking===");
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_Rank");
    }
}
