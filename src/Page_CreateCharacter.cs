/*
 * Lets the player cycle through avatar, college and major tables, each with wrap-around, and shows
 * the current entry. Continue sends a fixed name literal to the ByteDance SDK's sensitive-word
 * check. A SensitiveWord result shows an alert for two seconds. Any other result calls Play, which
 * writes the chosen table IDs and starting progress into GameData, tracks and reports the
 * registration, and opens Page_Recruitment. Start fills the three displays from index 0 and loops
 * the decorative tweens.
 */
using ByteDance.Union;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class Page_CreateCharacter : BasePage
{
    public Text college;
    public Text major;
    public GameObject head;

    /// <summary>
    /// Indexes into the output arrays of TAvatar, TCollege and TSpeciality; starting at 0 shows
    /// each table's first entry. Each table needs at least one entry for the lookups to work.
    /// </summary>
    int headIndex = 0;
    int collegeIndex = 0;
    int majorIndex = 0;

    public GameObject AlertObject;

    [Header("动画")]
    [SerializeField]
    private Image glowingLights;
    [SerializeField]
    private Image star01;
    [SerializeField]
    private Image star02;

    public void RandomName()
    {
    }

    /// <summary>
    /// Writes the id straight to GameData; Play later overwrites the same field from collegeIndex.
    /// </summary>
    void SaveCollegeData(int id)
    {
        GameData.CollegeId = id;
    }

    void SaveMajorData(int id)
    {
        GameData.SpecialityId = id;
    }

    private void Start()
    {
        InitAvatar();
        InitCollege();
        InitMajor();
        InitAnimator();
    }

    void InitAvatar()
    {
        var config = TAvatar.Instance.output[headIndex];
        string headPath = config.HeadImgName;
        head.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(headPath);
    }

    public void NextAvatar()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        // Wraps to the start past the last entry. Example: with 5 avatars, index 4 goes to 0.
        headIndex++;
        if (headIndex > TAvatar.Instance.output.Length - 1)
        {
            headIndex = 0;
        }
        var config = TAvatar.Instance.output[headIndex];
        string headPath = config.HeadImgName;
        head.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(headPath);
    }

    public void PreAvatar()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        headIndex--;
        // Wraps to the end below zero. Example: with 5 avatars, index 0 goes to 4.
        if (headIndex < 0)
        {
            headIndex = TAvatar.Instance.output.Length - 1;
        }
        var config = TAvatar.Instance.output[headIndex];
        string headPath = config.HeadImgName;
        head.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(headPath);
    }

    public void NextCollege()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        collegeIndex++;
        if (collegeIndex > TCollege.Instance.output.Length - 1)
        {
            collegeIndex = 0;
        }

        college.text = TCollege.Instance.output[collegeIndex].Name;
    }

    public void PreCollege()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        collegeIndex--;
        if (collegeIndex < 0)
        {
            collegeIndex = TCollege.Instance.output.Length - 1;
        }

        college.text = TCollege.Instance.output[collegeIndex].Name;
    }

    public void NextMajor()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        majorIndex++;
        if (majorIndex > TSpeciality.Instance.output.Length - 1)
        {
            majorIndex = 0;
        }

        major.text = TSpeciality.Instance.output[majorIndex].Name;
    }

    public void PreMajor()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
        majorIndex--;
        if (majorIndex < 0)
        {
            majorIndex = TSpeciality.Instance.output.Length - 1;
        }

        major.text = TSpeciality.Instance.output[majorIndex].Name;
    }

    void InitCollege()
    {
        college.text = TCollege.Instance.output[collegeIndex].Name;
    }

    void InitMajor()
    {
        major.text = TSpeciality.Instance.output[majorIndex].Name;
    }

    void InitAnimator()
    {
        // 设置光圈旋转的动画效果
        glowingLights.transform.DOLocalRotate(new Vector3(0, 0, 360), 10, RotateMode.FastBeyond360)
             .SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);

        // 设置两个星星星不同时间缩放效果
        star01.rectTransform.DOScale(2, 0.5f).SetLoops(-1, LoopType.Yoyo)
             .SetDelay(0.2f).SetEase(Ease.InCubic);
        star02.rectTransform.DOScale(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo)
             .SetEase(Ease.InCubic);
    }
    public void Continue()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);

        CheckName();
    }

    void Play()
    {
        SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);

        Debug.Log("=====继续游戏=====");
        // IDs, not indexes, are stored, taken from the entries the indexes point at.
        GameData.LevelProgress = 1;
        GameData.PlayerName = "王蓝莓";
        GameData.AvatarId = TAvatar.Instance.output[headIndex].ID;
        GameData.CollegeId = TCollege.Instance.output[collegeIndex].ID;
        GameData.SpecialityId = TSpeciality.Instance.output[majorIndex].ID;
        Dictionary<string, object> trackParams = new Dictionary<string, object>
        {
            { "PlayerName", GameData.PlayerName },
            { "AvatarId", GameData.AvatarId },
            { "CollegeId", GameData.CollegeId },
            { "SpecialityId", GameData.SpecialityId },
        };
        GameManager.TrackEvent("UserCreateCharacter", trackParams);

        // Registration is reported only after the tracking event with the chosen values.
        GameManager.ReportRegister();

        SingletonUnity<UIManager>.Instance.SwitchPage("Page_Recruitment");
    }

    void NotifyNameCheckError()
    {
        AlertObject.SetActive(true);
        // The alert stays up for a two-second interval, then the completion callback hides it.
        Sequence s = DOTween.Sequence();
        s.AppendInterval(2f);
        s.OnComplete(() => AlertObject.SetActive(false));
        s.Play();
    }

    public void CheckName()
    {
        Debug.Log("===开始敏感词检测====");
        ByteDance.Union.LGSDKDevKit.DevKitBaseService.VerifySensitiveWords("王蓝莓", (result) =>
        {
            Debug.Log("===result====" + result.ToString());
            // Only SensitiveWord blocks; SensitiveOff and every other result go on to Play.
            switch (result)
            {
                case SensitiveWordsEnum.SensitiveOff:
                    Debug.Log("===开始敏感词检测==通过==");
                    Play();
                    break;
                case SensitiveWordsEnum.SensitiveWord:
                    NotifyNameCheckError();
                    break;
                default:
                    Play();
                    break;
            };
        });
    }
}
