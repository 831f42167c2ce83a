/*
 * Plays a scripted chat for an event content ID. Open resets the page with Init, loads the event
 * and its first chat entry through DicId, and plays the aim intro. The chat starts on the
 * ANI_STARTCONVERSATION notification or on QuickStartOperation: first a narration bubble, then
 * PlayConversationAni adds one bubble per entry and follows NextContentID until an entry has
 * options or IsOver. ChooseOption follows the chosen link, tallies property gains into addPoint
 * and dicProperty, and resumes the chain. Finish adds addPoint to TotalPower and hands off to
 * Page_WorkEvent, with a positive addPoint marking success.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Page_ChatEvent : BasePage {
    public Text title;           //   标题
    public Text aim;             //  目标
    public GameObject AimNode;
    public GameObject contentNode;
    public GameObject optionNode;

    [Header("聊天背景图片")]
    public GameObject bg;

    public GameObject ChatPangbaiObj;
    public GameObject ChatLeftObj;
    public GameObject ChatRightObj;
    public Text option1;
    public Text option2;
    public Text storyBg;

    public GameObject SuccessNode;
    public GameObject DefeatNode;
    public GameObject CaidaiNode;

    public TMP_Text SuccessText;    // 目标达成次数
    public TMP_Text FailedText;     // 目标失败次数

    public GameObject QuickStart;

    /// <summary>
    /// The current position in the chat chain; each step replaces it with the next entry.
    /// </summary>
    private InteractiveContentInfo interactiveContentConfig = new InteractiveContentInfo();
    private EventContentInfo eventContentConfig = new EventContentInfo();

    /// <summary>
    /// Stays 1 if Open receives no argument.
    /// </summary>
    private int eventContentId = 1;
    private int comId = 1;

    private List<GameObject> ObjList = new List<GameObject>();

    /// <summary>
    /// SwitchPage broadcasts this name with comId only when it is non-empty.
    /// </summary>
    private string notify = string.Empty;

    private int messageCount;

    private int playerOperationType;

    private float ContentMoveDistance;//聊天内容高度

    /// <summary>
    /// Sums PropertyValue per PropertyType over the options chosen in this run, and is passed to
    /// Page_WorkEvent.
    /// </summary>
    private Dictionary<int, int> dicProperty = new Dictionary<int, int>(); //属性加成

    /// <summary>
    /// Sums only the values whose type is below 6; a positive total counts as success when
    /// switching pages and is added to TotalPower.
    /// </summary>
    private int addPoint;//积分加成

    private bool isLevelUp = false;//是否成功

    private void Start() {
        // Registered in Start and removed in OnDestroy, so the listener lives as long as the
        // object.
        SingletonUnity<NotificationManager>.Instance.AddListener("ANI_STARTCONVERSATION", StartConversation);
    }

    private void OnDestroy() {
        SingletonUnity<NotificationManager>.Instance.RemoveListener("ANI_STARTCONVERSATION", StartConversation);
    }


    public override void Open(params object[] args) {
        base.Open(args);

        Init();

        if(args.Length == 1) {
            eventContentId = (int)args[0];
            Debug.Log("===Page_Chat_Event=EventContentID=" + eventContentId);
            eventContentConfig = TEventContent.Instance.DicCache[eventContentId];

            //   得到互动剧情的第一段内容
            int contentID = TInteractiveContent.Instance.DicId[eventContentId]; ;
            interactiveContentConfig = TInteractiveContent.Instance.DicCache[contentID];
            title.text = eventContentConfig.Title;
            aim.text = eventContentConfig.Aim;

            if(eventContentConfig.Scene != 0) {
                string bgName = TSceneType.Instance.DicCache[eventContentConfig.Scene].BgImgName;
            }
            ShowContent();
        }

		GameManager.TrackEvent("PageChatEventOpenEventContentID" + eventContentId);
	}

    public void Init() {
        // Destroying the old bubbles and clearing the list empties ObjList, which
        // QuickStartOperation requires before it will start a new chat.
        foreach(var messageObj in ObjList) {
            DestroyImmediate(messageObj);
        }
        ObjList.Clear();
        AimNode.SetActive(false);
        SuccessNode.SetActive(false);
        DefeatNode.SetActive(false);
        optionNode.SetActive(false);
        CaidaiNode.SetActive(false);
        QuickStart.SetActive(true);
        interactiveContentConfig = new InteractiveContentInfo();
        Transform tr = contentNode.transform;
        // Scrolls the content back to y 0 for the new chat.
        contentNode.transform.localPosition = new Vector3(tr.localPosition.x, 0, tr.localPosition.z);
        messageCount = 0;
        addPoint = 0;
        dicProperty = new Dictionary<int, int>();
        storyBg.text = "";
    }


    private void ShowContent() {
        StartCoroutine(PlayAni());
    }


    IEnumerator PlayAni() {
        yield return new WaitForSeconds(0.5f);
        ResetAnimator();
        AimNode.SetActive(true);

        Animator anim = AimNode.GetComponent<Animator>();
        // The intro animation plays at 0.3 speed.
        anim.speed = 0.3f;
        anim.Play("SubjectShow");
    }

    public void QuickStartOperation() {
        // Starts only while the intro is visible and no bubble exists yet, so a second tap or a
        // later notification cannot start the chat twice.
        if(AimNode.activeSelf && ObjList.Count == 0) {
            AimNode.GetComponent<Animator>().StopPlayback();
            AimNode.SetActive(false);
            StartConversation();
            QuickStart.SetActive(false);
		}
    }

    public void StartConversation() {
        QuickStart.SetActive(false);
        // The narration bubble shows the event's Content before any chat entry.
        GameObject messageObj = Instantiate(ChatPangbaiObj, contentNode.transform);
        messageObj.GetComponent<Chat_Pangbai>().ShowMessage(eventContentConfig.Content);

        messageObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        messageObj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        ObjList.Add(messageObj);
        StartCoroutine(PlayConversationAni(1.0f));
    }

    IEnumerator ChangeItemPosition(GameObject newMessageObj) {
        yield return new WaitForSeconds(0.1f);
        // The height is read after the 0.1 s wait and decides how far the content scrolls.
        float h = newMessageObj.GetComponent<RectTransform>().rect.height;
        Debug.Log("===h===" + h);
        float lastY = contentNode.transform.localPosition.y;

        Sequence s = DOTween.Sequence();
        s.Append(newMessageObj.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f));
        // The content rises by the bubble height plus 50 while the bubble grows to 1.2, then the
        // bubble settles to 1; lastY 300 with h 120 ends at 470.
        s.Join(contentNode.transform.DOLocalMoveY(lastY + h + 50, 0.5f));
        s.Append(newMessageObj.transform.DOScale(new Vector3(1, 1, 1), 0.3f));
        s.Play();
    }

    IEnumerator PlayConversationAni(float duration) {
        yield return new WaitForSeconds(duration);

        Transform tr = contentNode.transform;
        float lastY = tr.localPosition.y;
        // The content is parked at y 5000 while the new bubble is created, then placed below.
        contentNode.transform.localPosition = new Vector3(tr.localPosition.x, 5000, tr.localPosition.z);
        GameObject messageObj;
        // SpeakerID 1 builds a right-side Chat_Me bubble; any other value builds a left-side
        // Chat_Message bubble.
        if(interactiveContentConfig.SpeakerID == 1) //主角是说话人
        {
            messageObj = Instantiate(ChatRightObj, contentNode.transform);
            messageObj.GetComponent<Chat_Me>().ShowMessage(interactiveContentConfig);
        }
        else {
            messageObj = Instantiate(ChatLeftObj, contentNode.transform);
            messageObj.GetComponent<Chat_Message>().ShowMessage(interactiveContentConfig);
        }
        messageCount += 1;



        // The sum covers only bubbles already in ObjList; the new one is added afterwards.
        float totalH = 0;
        for(int i = 0; i < ObjList.Count; i++) {
            float h = ObjList[i].GetComponent<RectTransform>().rect.height;
            totalH += h;
        }

        // Past 700 units ContentMoveDistance grows and the content goes back to where it was,
        // leaving scrolling to ChangeItemPosition.
        if(totalH > 700) {
            // For example, totalH 400 puts the content at y 450, while totalH 800 restores lastY.
            ContentMoveDistance += 300;
            contentNode.transform.localPosition = new Vector3(tr.localPosition.x, lastY, tr.localPosition.z);
        }
        else {
            contentNode.transform.localPosition = new Vector3(tr.localPosition.x, totalH + 50, tr.localPosition.z);
        }

        messageObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        ObjList.Add(messageObj);
        StartCoroutine(ChangeItemPosition(messageObj));
        // Without options, an IsOver of 1 ends via Finish after 2.2 s; otherwise the next entry is
        // shown after 1 s, so the chain must reach IsOver or an option to stop.
        if(interactiveContentConfig.HasOption == 0) {
            if(interactiveContentConfig.IsOver == 1)//互动结束
            {
                StartCoroutine(Finish(2.2f));
                yield break;
            }
            int nextContentID = interactiveContentConfig.NextContentID;

            interactiveContentConfig = TInteractiveContent.Instance.DicCache[nextContentID];

            StartCoroutine(PlayConversationAni(1));
        }
        else {
            // Each option label is the Content of the entry that option leads to.
            option1.text = TInteractiveContent.Instance.DicCache[interactiveContentConfig.Option1NextContentID].Content;
            option2.text = TInteractiveContent.Instance.DicCache[interactiveContentConfig.Option2NextContentID].Content;
            StartCoroutine(PlayOptionAni(1.0f));
        }
    }

    IEnumerator PlayOptionAni(float duration) {
        yield return new WaitForSeconds(duration);
        optionNode.SetActive(true);
    }

    public void ChooseOption(int leftOrRight) {
        optionNode.SetActive(false);
        // 0 picks option 1; any other value picks option 2.
        if(leftOrRight == 0) {

            int contentID = interactiveContentConfig.Option1NextContentID;
            interactiveContentConfig = TInteractiveContent.Instance.DicCache[contentID];
        }
        else {
            int contentID = interactiveContentConfig.Option2NextContentID;
            interactiveContentConfig = TInteractiveContent.Instance.DicCache[contentID];
        }

        // Every choice counts toward TotalCountOfOptions; it also counts as correct when the
        // chosen entry's PropertyValue is nonzero.
        ++GameData.TotalCountOfOptions;
        if(interactiveContentConfig.PropertyValue != 0) {
            ++GameData.TotalCountOfCorrectOptions;
            // Types 6 and above skip addPoint, yet they are still tallied in dicProperty and
            // broadcast.
            if(interactiveContentConfig.PropertyType < 6) {
                addPoint += interactiveContentConfig.PropertyValue;
            }

            if(dicProperty.ContainsKey(interactiveContentConfig.PropertyType)) {
                dicProperty[interactiveContentConfig.PropertyType] += interactiveContentConfig.PropertyValue;
            }
            else {
                dicProperty.Add(interactiveContentConfig.PropertyType, interactiveContentConfig.PropertyValue);
            }
			SingletonUnity<NotificationManager>.Instance.Broadcast<int, int>("PROPERTY_CHANGED", interactiveContentConfig.PropertyType, interactiveContentConfig.PropertyValue);
        }

        // The chosen entry becomes the next bubble after 0.1 s.
        StartCoroutine(PlayConversationAni(0.1f));

    }


    IEnumerator CaiDaiAni(float duration) {
        yield return new WaitForSeconds(duration);
        CaidaiNode.SetActive(true);
        FlyEffectEx flyEffectEx = CaidaiNode.GetComponent<FlyEffectEx>();
        flyEffectEx.Play(null, null);
    }

    public void ButtonClick() {
        StartCoroutine(SwitchPage(0.1f));
    }

    IEnumerator Finish(float duration) {
        yield return new WaitForSeconds(duration);
		GameManager.TrackEvent("PageChatEventFinishEventContentID" + eventContentId);
		
		if(addPoint > 0) {
			GameData.TotalPower += addPoint;
		}
		StartCoroutine(SwitchPage(0.1f));
		// The index is incremented before the page switch, which runs 0.1 s later in its own
		// coroutine.
		GameData.EventContentIndex += 1;
    }

    IEnumerator SwitchPromotionPage(float duration) {
        yield return new WaitForSeconds(duration);
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_PromotionSuccess");
        Close();
    }

    IEnumerator SwitchPage(float duration) {
        yield return new WaitForSeconds(duration);

        if(addPoint > 0) {
            // The flag is true only when addPoint is positive.
            SingletonUnity<UIManager>.Instance.SwitchPage("Page_WorkEvent", eventContentId, true, dicProperty);
        }
        else {
            SingletonUnity<UIManager>.Instance.SwitchPage("Page_WorkEvent", eventContentId, false, dicProperty);
        }

		if(!string.IsNullOrEmpty(notify)) {
			SingletonUnity<NotificationManager>.Instance.Broadcast<int>(notify, comId);
		}
	}

	public void ViewAD() {
        // A finished ad replays the chat through Back; a failed one proceeds to Page_WorkEvent
        // through ButtonClick.
        SingletonUnity<ADVideoManager>.Instance.ViewVideo(Back, ButtonClick, "ChatEventADTryAgain");
    }

    /// <summary>
    /// Back clears every tally and bubble, then restarts from the first entry and replays the
    /// intro.
    /// </summary>
    public void Back() {
        Init();
        int contentID = TInteractiveContent.Instance.DicId[eventContentId]; ;
        interactiveContentConfig = TInteractiveContent.Instance.DicCache[contentID];
        ShowContent();
    }

    public void ResetAnimator() {
        AimNode.GetComponent<Animator>().Play("ResetShow");
    }

    public void ResetSuccessAni() {
        SuccessNode.GetComponent<Animator>().Play("ResetAni");
    }
    public void ResetDefeatAni() {

    }
    public override void Close() {
        base.Close();
        // Closing always hands the player to Page_WorkEvent, which is opened without arguments.
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_WorkEvent");
    }
	
	
	
}
