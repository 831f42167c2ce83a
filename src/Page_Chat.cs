using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// Plays a scripted conversation for an event and then records the outcome. Open clears the view
/// and loads the event and its first line. After 0.5s the subject animation plays, and the
/// ANI_STARTCONVERSATION broadcast sent by AniEventTrigger starts the typed story text. Chat
/// bubbles are then added one by one by following NextContentID, or the option the player picks,
/// until a line has IsOver set. Finish records the operation, plays the success effects and, 4.5s
/// later, switches to the recruitment page, sends the stored notification with the company ID and
/// closes.
/// </summary>
public class Page_Chat : BasePage
{
    public Text title;
    public Text aim;
    public GameObject AimNode;
    public GameObject contentNode;
    public GameObject optionNode;
    public GameObject ChatLeftObj;
    public GameObject ChatRightObj;
    public Text option1;
    public Text option2;
    public Text storyBg;
    public GameObject SuccessNode;
    public GameObject CaidaiNode;
    /// <summary>
    /// The line being shown; each step of the conversation moves it to the next content record.
    /// </summary>
    InteractiveContentInfo interactiveContentConfig = new InteractiveContentInfo();
    EventContentInfo eventContentConfig = new EventContentInfo();
    int eventContentId = 1;
    int comId = 1;
    int messageCount = 0;
    int playerOperationType = 0;

    List<GameObject> ObjList = new List<GameObject>();
    /// <summary>
    /// How far the content was scrolled up, so Init can move it back down by the same amount.
    /// </summary>
    private float ContentMoveDistance = 0;
    /// <summary>
    /// Notification name passed in by the opener, broadcast with comId when the chat ends; an empty
    /// name sends nothing.
    /// </summary>
    private string notify = string.Empty;
    //打开页面
    public override void Open(params object[] args)
    {
        Debug.Log("===Page_Chat====");
        base.Open(args);
        Init();

        // Expected args: operation type, event content ID, an unread value, company ID,
        // notification name. With any other count, only the reset and listener setup happen.
        if (args.Length == 5)
        {
            playerOperationType = (int)args[0];
            eventContentId = (int)args[1];
            eventContentConfig = TEventContent.Instance.DicCache[eventContentId];
            // DicId maps an event content ID to its first interactive content ID.
            int id = TInteractiveContent.Instance.DicId[eventContentId];
            interactiveContentConfig = TInteractiveContent.Instance.DicCache[id];
            title.text = eventContentConfig.Title;
            aim.text = eventContentConfig.Aim;
            comId = (int)args[3];
            notify = (string)args[4];
            ShowContent();
        }
        // Removed again in Close, so the typed story starts only while this page is open.
        SingletonUnity<NotificationManager>.Instance.AddListener("ANI_STARTCONVERSATION", StartConversation);
        GameManager.TrackEvent("Page_Chat_Open");
    }

    public void Init()
    {
        foreach (GameObject go in ObjList)
        {
            DestroyImmediate(go);
        }
        AimNode.SetActive(false);
        SuccessNode.SetActive(false);
        optionNode.SetActive(false);
        CaidaiNode.SetActive(false);
        interactiveContentConfig = new InteractiveContentInfo();
        if (messageCount > 3)
        {
            // Example: after 5 messages the content sits at y 300 with ContentMoveDistance 300, so
            // this tween moves it back by 300.
            contentNode.transform.DOLocalMoveY(contentNode.transform.localPosition.y - ContentMoveDistance, 0.1f);
            ContentMoveDistance = 0;
        }
        messageCount = 0;
        storyBg.text = "";
    }

    void ShowContent()
    {
        StartCoroutine(PlayAni());
    }

    IEnumerator PlayAni()
    {
        yield return new WaitForSeconds(0.5f);
        ResetAnimator();
        AimNode.SetActive(true);
        Animator animator = AimNode.GetComponent<Animator>();
        // Plays the subject animation at 0.3 speed.
        animator.speed = 0.3f;
        animator.Play("SubjectShow");
    }

    public void StartConversation()
    {
        storyBg.gameObject.SetActive(true);
        // Typing time is 1.5s per 20 characters; a 40-character story types in 3s.
        float typingDuration = (eventContentConfig.Content.Length / 20f) * 1.5f;
        var sequence = DOTween.Sequence();
        sequence.Append(storyBg.DOFade(1, 0.1f));
        // Append returns the sequence, so SetEase(Linear) applies to the whole sequence.
        sequence.Append(storyBg.DOText(eventContentConfig.Content, typingDuration)).SetEase(Ease.Linear);
        sequence.Append(storyBg.DOFade(0, 1f));
        sequence.OnComplete(() =>
        {
            storyBg.gameObject.SetActive(false);
            StartCoroutine(PlayConversationAni(0.1f));
        });
        sequence.Play();
    }

    IEnumerator PlayConversationAni(float duration)
    {
        yield return new WaitForSeconds(duration);
        GameObject go;
        // Speaker 1 gets the right-hand bubble; every other speaker gets the left-hand one.
        if (interactiveContentConfig.SpeakerID == 1)
        {
            go = Instantiate(ChatRightObj, contentNode.transform);
        }
        else
        {
            go = Instantiate(ChatLeftObj, contentNode.transform);
        }
        go.GetComponent<ChatMessage>().ShowMessage(interactiveContentConfig);
        messageCount++;
        // From the 4th message on, the content moves by 300, from the 7th by 600 and from the
        // 10th by 900. ContentMoveDistance records the total so Init can undo it.
        if (messageCount > 3)
        {
            contentNode.transform.DOLocalMoveY(300, 0.8f);
            ContentMoveDistance = 300;
        }
        if (messageCount > 6)
        {
            contentNode.transform.DOLocalMoveY(600, 0.8f);
            ContentMoveDistance = 600;
        }
        if (messageCount > 9)
        {
            contentNode.transform.DOLocalMoveY(900, 0.8f);
            ContentMoveDistance = 900;
        }
        go.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        go.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);

        ObjList.Add(go);
        // Lines with no option either end the chat after 1s or chain to NextContentID after 1s.
        if (interactiveContentConfig.HasOption == 0)
        {
            if (interactiveContentConfig.IsOver == 1)
            {
                StartCoroutine(Finish(1f));
            }
            else
            {
                int id = interactiveContentConfig.NextContentID;
                interactiveContentConfig = TInteractiveContent.Instance.DicCache[id];
                StartCoroutine(PlayConversationAni(1f));
            }
        }
        else
        {
            // Each option button shows the text of the line that option leads to.
            option1.text = TInteractiveContent.Instance.DicCache[interactiveContentConfig.Option1NextContentID].Content;
            option2.text = TInteractiveContent.Instance.DicCache[interactiveContentConfig.Option2NextContentID].Content;
            StartCoroutine(PlayOptionAni(1f));
        }
    }

    IEnumerator PlayOptionAni(float duration)
    {
        yield return new WaitForSeconds(duration);
        optionNode.SetActive(true);
    }

    public void ChooseOption(int leftOrRight)
    {
        optionNode.SetActive(false);
        // 0 picks option 1; any other value picks option 2.
        if (leftOrRight == 0)
        {
            int id = interactiveContentConfig.Option1NextContentID;
            interactiveContentConfig = TInteractiveContent.Instance.DicCache[id];
        }
        else
        {
            int id = interactiveContentConfig.Option2NextContentID;
            interactiveContentConfig = TInteractiveContent.Instance.DicCache[id];
        }
        StartCoroutine(PlayConversationAni(0.1f));
    }

    IEnumerator ShowSuccessAni(float duration)
    {
        yield return new WaitForSeconds(duration);
        SuccessNode.SetActive(true);
        ResetSuccessAni();
        Animator animator = SuccessNode.GetComponent<Animator>();
        animator.speed = 0.6f;
        animator.Play("SuccessAni");
        StartCoroutine(CaiDaiAni(1f));
    }

    IEnumerator CaiDaiAni(float duration)
    {
        yield return new WaitForSeconds(duration);
        CaidaiNode.SetActive(true);
        CaidaiNode.GetComponent<FlyEffectEx>().Play(null, null);
    }

    IEnumerator Finish(float duration)
    {
        yield return new WaitForSeconds(duration);
        GameData.AddOperation((PlayerOperationType)playerOperationType);
        // Only the two interview types add the company to a list; other types are just recorded as
        // operations.
        switch ((PlayerOperationType)playerOperationType)
        {
            case PlayerOperationType.FirstInterview:
                GameData.ListFirstInterview.Add(comId);
                break;
            case PlayerOperationType.SecondInterview:
                GameData.ListFinalInterview.Add(comId);
                break;
        }
        // Timeline from Finish: the success animation at 0.5s, the ribbon effect about 1s later,
        // and the page switch at 4.5s.
        StartCoroutine(ShowSuccessAni(0.5f));
        StartCoroutine(SwitchPage(4.5f));
        GameManager.TrackEvent("Page_Chat_Finish");
    }

    IEnumerator SwitchPage(float duration)
    {
        yield return new WaitForSeconds(duration);
        SingletonUnity<UIManager>.Instance.SwitchPage(typeof(Page_Recruitment).Name);
        Debug.Log("===notify====" + notify + "===comid==" + comId);
        if (!string.IsNullOrEmpty(notify))
        {
            // The receiver gets the company ID this chat was about.
            SingletonUnity<NotificationManager>.Instance.Broadcast(notify, comId);
        }
        Close();
    }

    public void ResetAnimator()
    {
        AimNode.GetComponent<Animator>().Play("ResetShow");
    }

    public void ResetSuccessAni()
    {
        SuccessNode.GetComponent<Animator>().Play("ResetAni");
    }

    //关闭页面
    public override void Close()
    {
        base.Close();
        SingletonUnity<NotificationManager>.Instance.RemoveListener("ANI_STARTCONVERSATION", StartConversation);
        // Destroy takes effect at the end of the frame, so childCount and GetChild stay valid
        // during the loop.
        for (int i = 0, len = contentNode.transform.childCount; i < len; i++)
        {
            Destroy(contentNode.transform.GetChild(i).gameObject);
        }
    }
}
