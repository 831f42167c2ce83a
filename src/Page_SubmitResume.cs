/*
 * Shows one job posting and records a resume sent to it. Open takes a pop-event id and a company
 * id, keeps both, and fills the company, industry, job, salary and description texts from the
 * company's tables; ButtonClick later reuses the stored company id.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Page_SubmitResume : BasePage
{
    /// <summary>
    /// 公司
    /// </summary>
    public Text textCompany;
    /// <summary>
    /// 行业
    /// </summary>
    public TMP_Text textProfession;
    /// <summary>
    /// 职位
    /// </summary>
    public TMP_Text textJobType;
    /// <summary>
    /// 薪资
    /// </summary>
    public TMP_Text textSalary;
    /// <summary>
    /// 详细
    /// </summary>
    public TMP_Text textJobDesc;
    /// <summary>
    /// 对口职业
    /// </summary>
    public GameObject IsSelfProfession;
    /// <summary>
    /// 公司图标
    /// </summary>
    public GameObject CompanyIcon;

    /// <summary>
    /// Set only when Open gets exactly two arguments; otherwise the previous values remain.
    /// </summary>
    private int id;
    private int comId;

    public override void Open(params object[] args)
    {
        base.Open(args);
        //data
        if (args.Length == 2)
        {
            id = (int)args[0];
            comId = (int)args[1];
            // An id missing from either cache leaves the last shown texts and returns before the
            // open is tracked.
            if (!TPopEventCotent.Instance.DicCache.ContainsKey(id))
            {
                return;
            }
            if(!TCompany.Instance.DicCache.ContainsKey(comId))
            {
                return;
            }
            var pop = TPopEventCotent.Instance.DicCache[id];
            var com = TCompany.Instance.DicCache[comId];
            //修改数据
            CompanyIcon.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite_ui(com.Icon);
            textCompany.text = com.Name;
            textProfession.text = TProfessionalType.Instance.DicCache[com.ProfessionalType].Name;
            var jobType = TJobType.Instance.DicCache[com.JobID];
            textJobType.text = jobType.Name;
            // Salary shows as a range, e.g. start 3000 and top 5000 give 3000-5000.
            textSalary.text = jobType.SalaryStart.ToString() + "-" + jobType.SalaryTop.ToString();
            textJobDesc.text = jobType.Description;
            //是否对口职业
            if (TSpeciality.Instance.DicCache[GameData.SpecialityId].JobTypeID == com.JobID)
            {
                IsSelfProfession.SetActive(true);
            }
            else
            {
                IsSelfProfession.SetActive(false);
            }
        }

        GameManager.TrackEvent("PageSubmitResumeOpen");
    }

    /// <summary>
    /// 投了简历
    /// </summary>
    public void ButtonClick()
    {
        SoundManager.Instance.PlayEx(EnFx.increase);
        GameData.AddOperation(PlayerOperationType.SendResume);
        // Uses the company id kept by Open, which is the last stored id, or 0 if none was ever
        // stored.
        GameData.ListSendResume.Add(comId);
        NotificationManager.Instance.Broadcast<int, string>("SEND_RESUME", comId, "已投");

        Close();

        GameManager.TrackEvent("PageSubmitResumeClick");
    }
}
