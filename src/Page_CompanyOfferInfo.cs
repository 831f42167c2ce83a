/*
 * Shows a company's job offer with a salary worked out from the job's base salary and the player's
 * college, the company and the player's speciality. Accepting stores the company, job, salary and
 * money in GameData and closes the page. The salary is drawn at random on each Open, so reopening
 * the page can show a different figure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Page_CompanyOfferInfo : BasePage
{
    public Text textCompany;
    public Text textProfession;
    public Text textJobType;
    public Text textSalary;
    public Text textIsSelfProfession;

    private int id;
    private int comId;
    private int salary = 0;

    public override void Open(params object[] args)
    {
        base.Open(args);
        if (args.Length == 2)
        {
            id = (int)args[0];
            comId = (int)args[1];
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
            int JobTypeSalary = TJobType.Instance.DicCache[companyInfo.JobID].SalaryStart;
            CollegeInfo collegeInfo = TCollege.Instance.DicCache[GameData.CollegeId];
            // Float Random.Range includes both ends, so the coefficient can be anywhere from
            // SalaryBuffMin to SalaryBuffMax.
            float collegeCoefficient = UnityEngine.Random.Range(collegeInfo.SalaryBuffMin, collegeInfo.SalaryBuffMax);
            float companySalaryCoefficient = companyInfo.SalaryBuff;
            float specialityCoefficient = 0;
            if (TSpeciality.Instance.DicCache[GameData.SpecialityId].JobTypeID == companyInfo.JobID)
            {
                // A speciality whose job type matches the company's job adds 0.5 to the
                // multiplier.
                specialityCoefficient = 0.5f;
            }
            salary = (int)(JobTypeSalary * (collegeCoefficient + companySalaryCoefficient + specialityCoefficient));
            // Integer division rounds down to whole thousands: 8000 × (1.2 + 0.3 + 0.05) = 12400,
            // which becomes 12000.
            salary = (salary / 1000) * 1000;
            textSalary.text = salary.ToString();
        }
        GameManager.TrackEvent("Page_CompanyOfferInfo_Open");
    }

    public void ButtonClick()
    {
        GameData.AddOperation(PlayerOperationType.AcceptOffer);
        GameData.CompanyId = comId;
        GameData.JobId = TCompany.Instance.DicCache[comId].JobID;
        // Stores the salary shown on screen, not a new random draw.
        GameData.Salary = salary;
        GameData.Money = 5000;
        Close();
        GameManager.TrackEvent("Page_CompanyOfferInfo_Click");
    }
}
