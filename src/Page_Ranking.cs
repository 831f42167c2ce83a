/*
 * Builds the ranking page: it fills a container with one row per competitor from GameData.GetRank
 * and titles the page with the next job's name. When the player's place differs from the stored
 * GameData.LastRankIndex, the rows are first drawn with the player at the old place. A coroutine
 * then tweens the player's row up or down to the new place. Spawned rows are tracked in listObj so
 * ClearClose can destroy them and restore the layout group for the next Open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
public class Page_Ranking : BasePage
{
	public Text Title; // 岗位标题
	public List<TMP_Text> NameList; // 名字
	public List<GameObject> AvatarList; // 头像list
	public List<GameObject> RankItemList;
	public TMP_Text MyName;
	public GameObject MyAavatar;
	public TMP_Text MyRank;
	
	public GameObject Container;
	public GameObject RankItemPrefab;
	public override void Open(params object[] args)
	{
		base.Open(args);
		
		SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.click);
		
		// 标题
		var curJobInfo = TJobType.Instance.DicCache[GameData.JobId];
		// The title is only set when the current job names a next job that exists in the table;
		// otherwise Title keeps its previous text.
		if (curJobInfo.DefautNextJobID != 0 && TJobType.Instance.DicCache.ContainsKey(curJobInfo.DefautNextJobID))
		{ // 字符串拼接 岗位名字 + 候选人
			var jobInfo = TJobType.Instance.DicCache[curJobInfo.DefautNextJobID];
			Title.text = $"{jobInfo.Name}候选人";
		}
		
		
		var rank = GameData.GetRank();
		var count = rank.Count;

		// A stored index of 0 is treated as no earlier ranking, so the list is shown as is and no
		// move animation plays.
		if (GameData.LastRankIndex == 0)
		{
			ShowRank(rank);
		}
		else
		{
			// Stays 0 if no entry is named "我", which then goes down the no-move branch only when
			// LastRankIndex is also 0.
			var playerIndex = 0;
			for (var i = 0; i < count; i++)
			{
				if (rank[i].Name == "我")
				{
					playerIndex = i;
				}
			}
			// Example: player now 2nd (index 1), last shown 4th (index 3): entries 1 and 3 are
			// swapped so the list first shows the player 4th, then ChangeIndex(1, 3) animates the
			// row up to 2nd.
			if (playerIndex != GameData.LastRankIndex)
			{
				var temp = rank[playerIndex].Clone();
				rank[playerIndex] = rank[GameData.LastRankIndex].Clone();
				rank[GameData.LastRankIndex] = temp;
				// Passing false keeps this swapped display from overwriting LastRankIndex;
				// ChangeIndex stores the real index after the animation is set up.
				ShowRank(rank, false);
				StartCoroutine(ChangeIndex(playerIndex, GameData.LastRankIndex));
			}
			else
			{
				ShowRank(rank);
			}
		}
		GameManager.TrackEvent("PageRankingOpen");
	}

	public void Test()
	{
		// Sets 10 options and a random whole number of correct ones, found by truncating a value
		// from 5 to 10.
		var randomCorrectCount = (int)UnityEngine.Random.Range(5f, 10f);
		GameData.TotalCountOfCorrectOptions = randomCorrectCount;
		GameData.TotalCountOfOptions = 10;
		Debug.Log("===Test===" + randomCorrectCount);
	}

	void ShowRank(List<Competitor> rank, bool isUpdateLastIndex = true)
	{
		int count = rank.Count;
		for (int i = 0; i < count; i++)
		{
			string iconName = TAvatar.Instance.DicCache[rank[i].AvatarId].HeadImgName;
			var go = Instantiate(RankItemPrefab, Container.transform);
			
			// 设置数据
			go.GetComponent<RankItem>().Init(i, iconName, rank[i].Name, rank[i].Point);
			
			listObj.Add(go);
			// The stored index is that of the last matching entry, so with both names present the
			// later row wins.
			if (isUpdateLastIndex)
			{
				if (rank[i].Name == "我" || rank[i].Name == "王蓝莓")
				{
					GameData.LastRankIndex = i;
				}
			}
		}
	}

	List<GameObject> listObj = new List<GameObject>();
	IEnumerator ChangeIndex(int newIndex, int oldIndex)
	{
		yield return new WaitForSeconds(1);
		SingletonUnity<SoundManager>.Instance.PlayEx(EnFx.increase);
		List<GameObject> listGo = new List<GameObject>();
		// Reads rows back in child order, so it relies on Container holding only the rows ShowRank
		// just added, in rank order.
		foreach (Transform trans in Container.transform)
			listGo.Add(trans.gameObject);

		int count = listGo.Count;
		var leftTopPos = listGo[oldIndex].transform.localPosition;
		var leftBottomPos = listGo[newIndex].transform.localPosition;

		// The layout group would snap rows back to their slots and undo the tweened positions, so
		// it stays off until ClearClose.
		Container.GetComponent<VerticalLayoutGroup>().enabled = false;

		var topY = listGo[newIndex].transform.localPosition.y;
		var bottomY = listGo[oldIndex].transform.localPosition.y;
		var sequence = DOTween.Sequence();
		// The player's row grows to 1.5x while the two rows trade Y positions over 0.5s, then it
		// shrinks to 0.9x and settles at 1x.
		sequence.Append(listGo[oldIndex].transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f));
		sequence.Join(listGo[oldIndex].transform.DOLocalMoveY(topY, 0.5f, false));
		sequence.Join(listGo[newIndex].transform.DOLocalMoveY(bottomY, 0.5f, false));
		sequence.Append(listGo[oldIndex].transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f));
		sequence.Append(listGo[oldIndex].transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f));

		// Each row's shown rank number is swapped to match where it ends up.
		listGo[oldIndex].GetComponent<RankItem>().UpdateIndex(newIndex);
		listGo[newIndex].GetComponent<RankItem>().UpdateIndex(oldIndex);
		GameData.LastRankIndex = newIndex;
		
	}
	
	public void ClearClose()
	{	
		Close();
		foreach (GameObject obj in listObj)
		{
			Destroy(obj);
		}
		listObj.Clear();
		Container.GetComponent<VerticalLayoutGroup>().enabled = true;
	}
}
