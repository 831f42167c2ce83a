/*
 * Runs a scripted chat for an interview or a work event. Open picks a starting dialogue record,
 * shows the goal panel and waits for the ANI_STARTCONVERSATION notification, whose handler posts a
 * narration bubble and starts PlayConversationAni. That coroutine adds one bubble per record and
 * scrolls the content. It then either follows NextContentID back into itself, shows two options
 * whose pick goes through ChooseOption into it again, or runs Finish on IsOver. The current record
 * and the score from picked options are shared state, cleared by Init. Finish turns the score into
 * a pass or fail, writes it into GameData and broadcasts it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Page_ChatInterview : BasePage
{
    public Text title;
    public Text aim;
    public GameObject AimNode;

    /// <summary>
    /// The dialogue record now being shown. Interview records are copied into this type by
    /// CloneFromInterview, so the rest of the code reads one shape.
    /// </summary>
    InteractiveContentInfo interactiveContentConfig = new InteractiveContentInfo();
    /// <summary>
    /// Event row for eventContentId, set in Open. Its Title, Aim, Content (the narration bubble)
    /// and GoodSummary feed the UI.
    /// </summary>
    EventContentInfo eventContentConfig = new EventContentInfo();

    [Header("聊天背景图片")]
    public GameObject bg;
    public GameObject contentNode;
    public GameObject optionNode;
    public GameObject ChatPangbaiObj;
    public GameObject ChatLeftObj;
    public GameObject ChatRightObj;

    public Text option1;
    public Text option2;
    public Text storyBg;

    public GameObject SuccessNode;
    public GameObject DefeatNode;
    public GameObject CaidaiNode;

    public Text SuccessTitle;
    public TMP_Text SuccessText;
    public TMP_Text FailedTitle;
    public TMP_Text FailedText;

    public GameObject SVChat;

    /// <summary>
    /// When this equals firstInterview or secondInterview, every dialogue lookup goes to
    /// TInteractiveInterview; otherwise it goes to TInteractiveContent.
    /// </summary>
    int eventContentId = 1;
    int messageCount;
    int playerOperationType;
    /// <summary>
    /// Company id from Open's third argument. It keys the interview lists and
    /// DicCompanyOperationResult and is sent with the result broadcasts.
    /// </summary>
    int comId = 1;

    /// <summary>
    /// Every bubble added during the current run, in order. Their heights decide the scroll, and
    /// Init destroys them.
    /// </summary>
    List<GameObject> ObjList = new List<GameObject>();
    float ContentMoveDistance = 0;
    /// <summary>
    /// Message name from Open's fourth argument. Finish replaces it with INTERVIEW_NOPASSED on a
    /// failed interview, and SwitchPage broadcasts it when it is not empty.
    /// </summary>
    string notify = string.Empty;

    /// <summary>
    /// Sum of PropertyValue over the options picked in this run; any total above zero counts as a
    /// pass. Example: picks worth 2, -1 and 0 give 1, a pass; picks worth 1 and -1 give 0, a fail.
    /// </summary>
    int addPoint = 0;
    bool isLevelUp;

    /// <summary>
    /// IDs of TInteractiveInterview records an interview may begin from. Both the first and the
    /// second interview draw one at random, in Open and again in Back.
    /// </summary>
    List<int> firstInterviewsStartOptions = new List<int>()
    {
        1,
        19,
        31,
        43,
        55,
        73,
        91,
        106,
        121,
        136,
    };

    //初始化章节数据
    public override void Open(params object[] args)
    {
        Debug.Log("===Page_ChatInterview====");
        base.Open(args);
        // Init runs before the arguments are read, so bubbles and the score from an earlier run
        // are gone.
        Init();
        //打开章节
        if (args.Length == 4)
        {
            // Arguments are read in order: operation type, event content id, company id, notify
            // name. With any other count none of this runs, but the listener below is still added.
            playerOperationType = (int)args[0];
            eventContentId = (int)args[1];
            eventContentConfig = TEventContent.Instance.DicCache[eventContentId];
            title.text = eventContentConfig.Title;
            aim.text = eventContentConfig.Aim;

            comId = (int)args[2];

            //加载章节剧情
            if (eventContentId == (int)EventContent.firstInterview || eventContentId == (int)EventContent.secondInterview)
            {
                // The int Range has an exclusive upper bound, so the index runs from 0 to
                // Count - 1. With 10 entries it is 0..9.
                int startIndex = UnityEngine.Random.Range(0, firstInterviewsStartOptions.Count);
                var startOption = firstInterviewsStartOptions[startIndex];
                InteractiveInterviewInfo interviewConfig = TInteractiveInterview.Instance.DicCache[startOption];
                interactiveContentConfig = CloneFromInterview(interviewConfig);
            }
            else
            {
                // DicId maps the event id to the id of its first content record.
                var firstContentId = TInteractiveContent.Instance.DicId[eventContentId];
                interactiveContentConfig = TInteractiveContent.Instance.DicCache[firstContentId];
            }


            //加载背景图片
            if (eventContentConfig.Scene != 0)
            {
                var sceneType = TSceneType.Instance.DicCache[eventContentConfig.Scene];
                string image = sceneType.BgImgName;
            }

            notify = (string)args[3];

            ShowContent();
        }


        //监听手机震动动画
        SingletonUnity<NotificationManager>.Instance.AddListener("ANI_STARTCONVERSATION", StartConversation);

        GameManager.TrackEvent("PageChatInterviewOpen");

    }

    /// <summary>
    /// Copies the fields the chat reads from an interview record into a new content record, so
    /// interview and event dialogue take the same path. Fields not listed keep their defaults.
    /// </summary>
    public InteractiveContentInfo CloneFromInterview(InteractiveInterviewInfo info)
    {
        return new InteractiveContentInfo()
        {
            ID = info.ID,
            SpeakerID = info.SpeakerID,
            Content = info.Content,
            HasOption = info.HasOption,
            NextContentID = info.NextContentID,
            IsOver = info.IsOver,
            Option1NextContentID = info.Option1NextContentID,
            Option2NextContentID = info.Option2NextContentID,
            PropertyType = info.PropertyType,
            PropertyValue = info.PropertyValue,
        };
    }

    //初始化
    public void Init()
    {

        // DestroyImmediate removes the last run's bubbles within this call instead of at the end
        // of the frame.
        foreach (var item in ObjList)
        {
            DestroyImmediate(item);
        }
        ObjList.Clear();

        AimNode.SetActive(false);
        SuccessNode.SetActive(false);
        DefeatNode.SetActive(false);

        optionNode.SetActive(false);
        CaidaiNode.SetActive(false);

        //初始化聊天数据
        interactiveContentConfig = new InteractiveContentInfo { };

        //重置聊天界面位置
        var rt = contentNode.transform;
        // Puts the scroll back to its start; PlayConversationAni and ChangeItemPosition move y
        // upward from here.
        contentNode.transform.localPosition = new Vector3(rt.localPosition.x, 0, rt.localPosition.z);

        messageCount = 0;

        addPoint = 0;

        storyBg.text = "";
    }

    void ShowContent()
    {
        // Only the goal panel is shown here; bubbles start when ANI_STARTCONVERSATION arrives.
        StartCoroutine(PlayAni());
    }

    IEnumerator PlayAni()
    {
        yield return new WaitForSeconds(0.5f);
        // ResetAnimator returns the goal panel to its start pose before SubjectShow plays, so a
        // second run through Back replays it from the beginning.
        ResetAnimator();
        AimNode.SetActive(true);
        Animator ani = AimNode.GetComponent<Animator>();
        ani.speed = 0.3f;
        ani.Play("SubjectShow");
    }

    //播放对话动画
    public void StartConversation()
    {
        // The narration bubble shows the event's Content and grows from 0.1 to full size over 0.5
        // s. The first record's bubble follows one second later.
        GameObject newMessageObjBg = GameObject.Instantiate(ChatPangbaiObj, contentNode.transform);
        Chat_Pangbai chat_Pangbai = newMessageObjBg.GetComponent<Chat_Pangbai>();
        chat_Pangbai.ShowMessage(eventContentConfig.Content);
        newMessageObjBg.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        newMessageObjBg.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        ObjList.Add(newMessageObjBg);
        StartCoroutine(PlayConversationAni(1f));
    }

    IEnumerator ChangeItemPosition(GameObject newMessageObj)
    {
        // The height is read 0.1 s after the bubble was made rather than at once. The content then
        // rises by that height plus 50 while the bubble swells to 1.2, and the bubble settles back
        // to 1 over 0.3 s. Example: content at y 400 and a bubble 120 high end at y 570.
        yield return new WaitForSeconds(0.1f);

        var rt = newMessageObj.GetComponent<RectTransform>();
        float height = rt.rect.height;

        Debug.Log("===h===" + height);

        var cRt = contentNode.transform;
        float contentNodeOriginY = cRt.localPosition.y;
        Sequence s = DOTween.Sequence();
        s.Append(newMessageObj.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f));
        s.Join(contentNode.transform.DOLocalMoveY(contentNodeOriginY + height + 50f, 0.5f, false));
        s.Append(newMessageObj.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f));
        s.Play();
    }

    /// <summary>
    /// Shows interactiveContentConfig as a bubble after duration seconds, then advances. It calls
    /// itself for a plain next record, shows the options and stops when the record has options, or
    /// starts Finish when the record ends the chat. Each call needs interactiveContentConfig to
    /// already point at the record to show.
    /// </summary>
    IEnumerator PlayConversationAni(float duration)
    {
        yield return new WaitForSeconds(duration);
        var rt = contentNode.transform;
        float lastY = rt.localPosition.y;
        // The content is parked at y 5000 while the bubble is created. Both branches below set its
        // real position in this same call, with no yield in between.
        contentNode.transform.localPosition = new Vector3(rt.localPosition.x, 5000, rt.localPosition.z);

        GameObject newMessageObj;
        //右边是我
        if (interactiveContentConfig.SpeakerID == 1)
        {
            newMessageObj = GameObject.Instantiate(ChatRightObj, contentNode.transform);
            Chat_Me chat_Me = newMessageObj.GetComponent<Chat_Me>();
            chat_Me.ShowMessage(interactiveContentConfig);
        }
        else
        {
            //左边表示HR说话
            newMessageObj = GameObject.Instantiate(ChatLeftObj, contentNode.transform);
            Chat_Message chat_Message = newMessageObj.GetComponent<Chat_Message>();
            chat_Message.ShowMessage(interactiveContentConfig);
        }

        //计算移动
        messageCount++;

        // Sums the bubbles placed so far, not the new one, which is added to the list only further
        // down. Example: bubbles of 200, 250 and 300 give 750, above 700.
        float totalHeight = 0;
        for (int i = 0; i < ObjList.Count; i++)
        {
            var currRt = ObjList[i].GetComponent<RectTransform>();
            totalHeight += currRt.rect.height;
        }

        //总高度计算
        if (totalHeight > 700)
        {
            // Above 700 only the ContentMoveDistance counter grows and the content goes back to
            // where it was. ChangeItemPosition still scrolls by the bubble's height.
            ContentMoveDistance += 300;
            contentNode.transform.localPosition = new Vector3(rt.localPosition.x, lastY, rt.localPosition.z);
        }
        else
        {
            // Under the limit the content is set to the summed height plus 50, and
            // ChangeItemPosition then lifts it further by the new bubble's height plus 50.
            contentNode.transform.localPosition = new Vector3(rt.localPosition.x, totalHeight + 50, rt.localPosition.z);
        }

        // The new bubble starts at 0.1 scale; ChangeItemPosition grows it.
        newMessageObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        ObjList.Add(newMessageObj);

        StartCoroutine(ChangeItemPosition(newMessageObj));

        //是否有选项
        if (interactiveContentConfig.HasOption == 0)
        {
            //是否结束 
            if (interactiveContentConfig.IsOver == 1)
            {
                // The 2.6 s wait is longer than the 0.9 s the last bubble needs: a 0.1 s delay
                // plus 0.5 s and 0.3 s of scaling.
                StartCoroutine(Finish(2.6f));
            }
            else
            {
                var nextContentId = interactiveContentConfig.NextContentID;

                if (eventContentId == (int)EventContent.firstInterview || eventContentId == (int)EventContent.secondInterview)
                {
                    // Each follow-up waits one second before its bubble appears, so a run of N
                    // plain records takes about N seconds.
                    interactiveContentConfig = CloneFromInterview(TInteractiveInterview.Instance.DicCache[nextContentId]);
                }
                else
                {
                    interactiveContentConfig =  TInteractiveContent.Instance.DicCache[nextContentId];
                }

                StartCoroutine(PlayConversationAni(1f));

            }
        }
        else
        {
            if (eventContentId == (int)EventContent.firstInterview || eventContentId == (int)EventContent.secondInterview)
            {
                // The option labels are the Content of the two records each option leads to.
                // ChooseOption then shows the picked record as its own bubble.
                option1.text = TInteractiveInterview.Instance.DicCache[interactiveContentConfig.Option1NextContentID].Content;
                option2.text = TInteractiveInterview.Instance.DicCache[interactiveContentConfig.Option2NextContentID].Content;
            }
            else
            {
                option1.text = TInteractiveContent.Instance.DicCache[interactiveContentConfig.Option1NextContentID].Content;
                option2.text = TInteractiveContent.Instance.DicCache[interactiveContentConfig.Option2NextContentID].Content;
            }
            
            // Nothing advances from here until ChooseOption is called.
            StartCoroutine(PlayOptionAni(1f));
        }
    }

    IEnumerator ScrollToBottom()
    {
        yield return new WaitForSeconds(0.1f);

        SVChat.GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;
    }


    IEnumerator PlayOptionAni(float duration)
    {
        yield return new WaitForSeconds(duration);
        optionNode.SetActive(true);
    }

    public void ChooseOption(int leftOrRight)
    {
        optionNode.SetActive(false);
        // 0 follows Option1NextContentID; any other value follows Option2NextContentID.
        if (leftOrRight == 0)
        {
            var nextContentId = interactiveContentConfig.Option1NextContentID;
            if (eventContentId == (int)EventContent.firstInterview || eventContentId == (int)EventContent.secondInterview)
            {
                interactiveContentConfig = CloneFromInterview(TInteractiveInterview.Instance.DicCache[nextContentId]);
            }
            else
            {
                interactiveContentConfig = TInteractiveContent.Instance.DicCache[nextContentId];
            }
        }
        else
        {
            var nextContentId = interactiveContentConfig.Option2NextContentID;
            if (eventContentId == (int)EventContent.firstInterview || eventContentId == (int)EventContent.secondInterview)
            {
                interactiveContentConfig = CloneFromInterview(TInteractiveInterview.Instance.DicCache[nextContentId]);
            }
            else
            {
                interactiveContentConfig = TInteractiveContent.Instance.DicCache[nextContentId];
            }
        }

        // Only records reached through an option add to the score; records reached through
        // NextContentID do not.
        addPoint += interactiveContentConfig.PropertyValue;

        // A 0.1 s delay instead of 1 s, so the picked answer appears almost at once.
        StartCoroutine(PlayConversationAni(0.1f));
    }

    IEnumerator ShowSuccessAni(float duration)
    {
        yield return new WaitForSeconds(duration);
        SuccessNode.SetActive(true);

        // The animator is put back to ResetAni first so SuccessAni plays from its start at 0.6
        // speed. The ribbon effect starts 0.3 s later.
        ResetSuccessAni();

        Animator ani = SuccessNode.GetComponent<Animator>();
        ani.speed = 0.6f;
        ani.Play("SuccessAni");

        StartCoroutine(CaiDaiAni(0.3f));
    }

    IEnumerator ShowDefeatAni(float duration)
    {
        yield return new WaitForSeconds(duration);
        DefeatNode.SetActive(true);
        ResetDefeatAni();

    }

    IEnumerator CaiDaiAni(float duration)
    {
        yield return new WaitForSeconds(duration);

        CaidaiNode.SetActive(true);

        CaidaiNode.GetComponent<FlyEffectEx>().Play(null, null);
    }

    public void ButtonClick()
    {
        // Close runs first. For a StartCareer chat the score then picks START_CAREER or
        // START_CAREER_FAILED; any other operation type only closes.
        Close();

        if (playerOperationType == (int)PlayerOperationType.StartCareer)
        {
            if (addPoint > 0)
            {
                SingletonUnity<NotificationManager>.Instance.Broadcast("START_CAREER");
            }
            else
            {
                SingletonUnity<NotificationManager>.Instance.Broadcast("START_CAREER_FAILED");
            }
        }
    }

    IEnumerator Finish(float duration)
    {
        yield return new WaitForSeconds(duration);

        GameManager.TrackEvent("PageChatInterviewFinish");

        // The operation is recorded, and for interviews comId is added to its list without
        // duplicates, before the score is judged.
        GameData.AddOperation((PlayerOperationType)playerOperationType);

        switch ((PlayerOperationType)playerOperationType)
        {
            case PlayerOperationType.none:
                break;
            case PlayerOperationType.FirstInterview:
                if (!GameData.ListFirstInterview.Contains(comId))
                {
                    GameData.ListFirstInterview.Add(comId);
                }
                break;
            case PlayerOperationType.SecondInterview:
                if (!GameData.ListFinalInterview.Contains(comId))
                {
                    GameData.ListFinalInterview.Add(comId);
                }
                break;
            default:
                break;
        }

        //面试判断
        if (playerOperationType == (int)PlayerOperationType.FirstInterview || playerOperationType == (int)PlayerOperationType.SecondInterview)
        {
            //按所选回答的得分判断面试是否通过
            if (addPoint > 0)
            {
                // A pass stores true for comId in DicCompanyOperationResult, adding the key when
                // missing, and broadcasts INTERVIEW_PASSED with comId.
                StartCoroutine(ShowSuccessAni(1));
                if (GameData.DicCompanyOperationResult.ContainsKey(comId))
                {
                    GameData.DicCompanyOperationResult[comId] = true;
                }
                else
                {
                    GameData.DicCompanyOperationResult.Add(comId, true);
                }
                //打开面试成功界面

                SingletonUnity<NotificationManager>.Instance.Broadcast("INTERVIEW_PASSED", comId);
            }
            else
            {
                StartCoroutine(ShowDefeatAni(1));

                // notify now names the failure message, which SwitchPage broadcasts with comId.
                notify = "INTERVIEW_NOPASSED";

                if (GameData.DicCompanyOperationResult.ContainsKey(comId))
                {
                    GameData.DicCompanyOperationResult[comId] = false;
                }
                else
                {
                    GameData.DicCompanyOperationResult.Add(comId, false);
                }
                SingletonUnity<NotificationManager>.Instance.Broadcast("INTERVIEW_NOPASSED", comId);

            }
        }
        else
        {
            //都是升职
            if (addPoint > 0)
            {
                // Any non-interview operation counts as a promotion, and a positive score is added
                // to TotalPower.
                GameData.TotalPower += addPoint;

                //判断是否升级
                isLevelUp = false;
                // Level only ever rises, and it ends at the highest table ID whose TotalPower
                // threshold is met, whatever the array order. Example: thresholds 0, 100, 200 for
                // IDs 1, 2, 3, TotalPower 150 and Level 1 give Level 2.
                for (int i = 0; i < TPlayerLevel.Instance.output.Length; i++)
                {
                    if (GameData.TotalPower >= TPlayerLevel.Instance.output[i].TotalPower && GameData.Level < TPlayerLevel.Instance.output[i].ID)
                    {
                        GameData.Level = TPlayerLevel.Instance.output[i].ID;
                        isLevelUp = true;
                    }
                }

                SuccessTitle.text = "入  职  成  功";
                SuccessText.text = eventContentConfig.GoodSummary;

                SuccessNode.SetActive(true);
                SuccessNode.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                SuccessNode.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            }
            else
            {
                addPoint = 0;

                FailedText.text = "入职第一天就顶撞的领导竟然是老板亲戚？！还没开始工作就赶出门了";

                DefeatNode.SetActive(true);
                DefeatNode.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                DefeatNode.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            }
        }
    }

    /// <summary>
    /// Waits, switches to Page_PromotionSuccess, then closes this page.
    /// </summary>
    IEnumerator SwitchPromotionPage(float duration)
    {
        yield return new WaitForSeconds(duration);
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_PromotionSuccess");
        Close();
    }

    /// <summary>
    /// Waits, switches to Page_Recruitment, broadcasts notify with comId unless it is empty, then
    /// closes this page.
    /// </summary>
    IEnumerator SwitchPage(float duration)
    {
        yield return new WaitForSeconds(duration);
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_Recruitment");
        if (!string.IsNullOrEmpty(notify))
        {
            SingletonUnity<NotificationManager>.Instance.Broadcast(notify, comId);
        }
        Close();
    }

    /// <summary>
    /// Back and Close are handed to the video manager as its two callbacks.
    /// </summary>
    public void ViewAD()
    {
        //弹出广告
        SingletonUnity<ADVideoManager>.Instance.ViewVideo(Back, Close, "InterviewADTryAgain");
    }

    public void Back()
    {
        // Retries the same event. Init clears the run, interviews draw a fresh random start so the
        // retry may open differently, and the goal panel plays again. eventContentConfig, comId
        // and notify keep their values.
        Init();
        //加载章节剧情
        if (eventContentId == (int)EventContent.firstInterview || eventContentId == (int)EventContent.secondInterview)
        {
            int startIndex = UnityEngine.Random.Range(0, firstInterviewsStartOptions.Count);
            var startOption = firstInterviewsStartOptions[startIndex];
            InteractiveInterviewInfo interviewConfig = TInteractiveInterview.Instance.DicCache[startOption];
            interactiveContentConfig = CloneFromInterview(interviewConfig);
        }
        else
        {
            var firstContentId = TInteractiveContent.Instance.DicId[eventContentId];
            interactiveContentConfig = TInteractiveContent.Instance.DicCache[firstContentId];
        }

        ShowContent();
    }

    public void ResetAnimator()
    {
        AimNode.GetComponent<Animator>().Play("ResetShow");
    }

    public void ResetSuccessAni()
    {
        SuccessNode.GetComponent<Animator>().Play("ResetAni");
    }

    public void ResetDefeatAni()
    {
    }
    /// <summary>
    /// Removing the listener means StartConversation no longer runs for this page until Open adds
    /// it again.
    /// </summary>
    public override void Close()
    {
        base.Close();
        //移除监听的手机震动动画
        SingletonUnity<NotificationManager>.Instance.RemoveListener("ANI_STARTCONVERSATION", StartConversation);

        // childCount is read once, and Destroy only takes effect at the end of the frame, so
        // GetChild(i) still reaches every original child during the loop.
        int childCount = contentNode.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Destroy(contentNode.transform.GetChild(i).gameObject);
        }
    }
}
