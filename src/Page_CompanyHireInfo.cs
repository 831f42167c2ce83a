/*
 * Shows a company's job offer details and sends the player's resume when the button is pressed.
 * Open takes a popup content ID and a company ID, then fills in the company name, professional
 * type, job type, salary range, and whether the job matches the player's speciality. The button
 * records a SendResume operation, adds the company to the sent-resume list and closes the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Page_CompanyHireInfo : BasePage
{
    public Text textCompany;
    public Text textProfession;
    public Text textJobType;
    public Text textSalary;
    public Text textIsSelfProfession;

    private int id;
    private int comId;

    public override void Open(params object[] args)
    {
        base.Open(args);
        if (args.Length == 2)
        {
            id = (int)args[0];
            comId = (int)args[1];
            // When either ID is missing from its table, Open returns early: the texts keep their
            // previous values and the open event is not tracked.
            if (!TPopEventCotent.Instance.DicCache.ContainsKey(id))
            {
                return;
            }
            if (!TCompany.Instance.DicCache.ContainsKey(comId))
            {
                return;
            }
            PopEventCotentInfo popEventCotentInfo = TPopEventCotent.Instance.DicCache[id];
            CompanyInfo companyInfo = TCompany.Instance.DicCache[comId];
            textCompany.text = companyInfo.Name;
            textProfession.text = TProfessionalType.Instance.DicCache[companyInfo.ProfessionalType].Name;
            textJobType.text = TJobType.Instance.DicCache[companyInfo.JobID].Name;
            // The salary range is shown as start-top, for example 5000-8000.
            textSalary.text = TJobType.Instance.DicCache[companyInfo.JobID].SalaryStart.ToString() + "-" + TJobType.Instance.DicCache[companyInfo.JobID].SalaryTop.ToString();
            // Shows 是 when the job type of the player's speciality equals the company's job, and 否
            // otherwise.
            if (TSpeciality.Instance.DicCache[GameData.SpecialityId].JobTypeID == companyInfo.JobID)
            {
                textIsSelfProfession.text = "是";
            }
            else
            {
                textIsSelfProfession.text = "否";
            }
        }
        GameManager.TrackEvent("Page_CompanyHireInfo_Open");
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonClick()
    {
        GameData.AddOperation(PlayerOperationType.SendResume);
        // Uses comId from the last Open, even if that Open returned early.
        GameData.ListSendResume.Add(comId);
        Close();
        GameManager.TrackEvent("Page_CompanyHireInfo_Click");
    }
}
