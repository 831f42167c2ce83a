/*
 * Shows a job offer letter for the company and popup entry passed to Open, and works out the
 * salary on first view. The salary is then kept per company, so reopening the same offer shows the
 * same figure. Accepting, either directly or through the confirm alert, writes the company, job,
 * salary and new competitors into GameData. It then plays the medal animation, closes the page and
 * broadcasts ACCEPT_OFFER. Rejecting broadcasts the company id and closes. Both paths clear
 * GameData.ListOffers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

using Cysharp.Threading.Tasks;

using UnityEngine;
using Random = UnityEngine.Random;


public class Page_ReceiveOffer : BasePage
{
	public Text textCompany;
	public TMP_Text textWorkTime;
	public TMP_Text textJobType;
	public TMP_Text textSalary;
	public TMP_Text textBoss;
	public GameObject medal;
	public GameObject CompanyIcon;
	private int id;
	private int comId;

	/// <summary>
	/// Maps company id to the salary already rolled for it, so the random college buff is drawn
	/// once per company while this page lives.
	/// </summary>
	private Dictionary<int, int> dicSalary = new Dictionary<int, int>();
	private int salary;

	public GameObject ButtonAccept;
	public GameObject ButtonReject;
	
	[SerializeField] Image rightHand;
	[SerializeField] Image leftHand;
	[Header("彩带节点")]
	public GameObject CaidaiNode;
	
	
	// 领取弹窗
	public GameObject AlertNode;
	public void CloseAlertNode()
	{
		AlertNode.SetActive(false);
	}

	public void ConfirmAlertNode()
	{
		AlertNode.SetActive(false);
		ButtonClick();

	}

	public override void Open(params object[] args)
	{
		base.Open(args);

		// With any other argument count, the id, comId and salary from the previous Open stay in
		// use.
		if (args.Length == 2)
		{
			// args[0] => id
			// args[1] => comId
			
			 id = (int)args[0];
			 comId = (int)args[1];

			// An unknown popup entry or company ends Open early, before the buttons, streamers and
			// sound are reset.
			if (!TPopEventCotent.Instance.DicCache.ContainsKey(id))
			{
				return;
			}

			if (!TCompany.Instance.DicCache.ContainsKey(comId))
			{
				return;
			}

			var comInfo = TCompany.Instance.DicCache[comId];
			textCompany.text = comInfo.Name + "的录取通知书";
			CompanyIcon.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(comInfo.Icon);
			var jobInfo = TJobType.Instance.DicCache[comInfo.JobID];
			textJobType.text = jobInfo.Name;
			textBoss.text = TJobType.Instance.DicCache[jobInfo.BossID].Name;
			if (dicSalary.ContainsKey(comId))
			{
				salary = dicSalary[comId];
				textSalary.text = dicSalary[comId].ToString() + "/月";
			}
			else
			{
				var startSalary = TJobType.Instance.DicCache[comInfo.JobID].SalaryStart;
				var collegeBuff = UnityEngine.Random.Range(TCollege.Instance.DicCache[GameData.CollegeId].SalaryBuffMin, TCollege.Instance.DicCache[GameData.CollegeId].SalaryBuffMax);
				var companyTypeBuff = comInfo.SalaryBuff;
				var specialityBuff = 0f;
				if (TSpeciality.Instance.DicCache[GameData.SpecialityId].JobTypeID == comInfo.JobID)
				{
					// A speciality tied to this company's job adds a flat 0.5 to the multiplier.
					specialityBuff = 0.5f;
				}
				// The buffs are added and applied together: a start of 6000 with buffs 1.1 + 0.2 +
				// 0 gives 7800, which the next line rounds down to 7000.
				salary = (int)(startSalary * (collegeBuff + companyTypeBuff + specialityBuff));
				salary = salary / 1000 * 1000;
				dicSalary.Add(comId, salary);
				textSalary.text = salary + "/月";
			}
		}

		CaidaiNode.SetActive(false);
		ButtonAccept.SetActive(true);
		ButtonReject.SetActive(true);
		medal.SetActive(false);
		// The streamers are hidden first and only shown and played after a one second wait.
		StartCoroutine(CaiDaiAni(1));
		
		
		
		SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.cheer);

		GameManager.TrackEvent("PageReceiveOfferOpen");
		
	}

	private IEnumerator CaiDaiAni(float duration)
	{
		yield return new WaitForSeconds(duration);
		CaidaiNode.SetActive(true);
		CaidaiNode.GetComponent<FlyEffectEx>().Play(null, null);
	}

	public void ShowAlert()
	{
		SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.tan);
		AlertNode.SetActive(true);
	}
	
	
	public void ButtonClick()
	{
		SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.increase);
		ButtonAccept.SetActive(false);
		ButtonReject.SetActive(false);
		rightHand.gameObject.SetActive(false);
		leftHand.gameObject.SetActive(false);
		GameData.AddOperation(PlayerOperationType.AcceptOffer);
		GameData.CompanyId = comId;
		// The job comes from the company record rather than the page's display fields.
		GameData.JobId = TCompany.Instance.DicCache[comId].JobID;
		GameData.Salary = salary;
		// Competitors are regenerated only after CompanyId, JobId and Salary have been written.
		GameData.ListCompetitors = GameData.GetCompetitors();
		AcceptOffer().Forget();
		
		GameManager.TrackEvent("AcceptOffer");
	}

	public void RejectOffer()
	{
		SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
		SingletonUnity<NotificationManager>.Instance.Broadcast<int>("REJECTOFFER", comId);
		// Offers are dropped whether the player accepts or rejects.
		GameData.ListOffers = new List<EventContentOptionInfo>();
		Close();
	}


	private async UniTaskVoid AcceptOffer()
	{
		GameData.ListOffers = new List<EventContentOptionInfo>();
		medal.SetActive(true);
		medal.GetComponent<Animator>().Play("Medal");
		// Waits for the medal animation before closing; listeners of ACCEPT_OFFER are notified
		// only after the page has closed.
		await UniTask.Delay(TimeSpan.FromSeconds(1.8f));
		Close();
		SingletonUnity<NotificationManager>.Instance.Broadcast("ACCEPT_OFFER");
	}
}
