/*
 * Spawns a random number of coin images in Awake, all under one child parent placed at the
 * object's position. Play bursts each coin to a random spot near it and then flies it to a target.
 * When a coin finishes, it is hidden and sent back to the parent for reuse, and `callback` runs;
 * `completeCallback` runs once after the last coin.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FlyEffect : MonoBehaviour
{
	private List<Transform> currencyObj = new List<Transform>();

	public Image prefab;

	/// <summary>
	/// Awake uses the int overload of Random.Range, which excludes the max, so the defaults give 10
	/// to 29 coins.
	/// </summary>
	public int maxIcon = 30;

	public int minIcon = 10;

	/// <summary>
	/// Radius of each coin's burst around its current position, in world units.
	/// </summary>
	public float range;

	public float timeToBoom;

	public float timeToCollect;

	/// <summary>
	/// Created once in CreateParent; coins rest at its position between plays.
	/// </summary>
	private Transform parentOfCurrency;

	private Vector3 _startPos;

	public Vector3 startPos
	{
		get
		{
			return _startPos;
		}
		set
		{
			_startPos = value;
		}
	}

	private void Awake()
	{
		// startPos must be captured before CreateParent, because the parent is placed at startPos.
		_startPos = base.transform.position;
		int coinCount = UnityEngine.Random.Range(minIcon, maxIcon);
		CreateParent();
		for (int i = 0; i < coinCount; i++)
		{
			currencyObj.Add(CreateCurrencyObj());
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Play(GameObject target, bool is2D, Action callback, Action completeCallback = null)
	{
		// When is2D is false the target is ignored and coins fly to the world origin.
		Vector3 flyTarget = Vector3.zero;
		if (is2D)
		{
			flyTarget = target.transform.position;
		}
		List<Vector3> burstPositions = new List<Vector3>();
		foreach (Transform item in currencyObj)
		{
			// The Vector2 becomes a Vector3 with z 0, so bursts spread in the XY plane; for
			// example, (0.5, 0.2) with range 100 offsets a coin by (50, 20).
			Vector3 burstPos = UnityEngine.Random.insideUnitCircle;
			burstPos = burstPos * range + item.transform.position;
			burstPositions.Add(burstPos);
			item.DOScale(1.5f, 0.2f);
		}
		int finishedCount = 0;
		for (int i = 0; i < currencyObj.Count; i++)
		{
			Transform coin = currencyObj[i];
			// Coins are shrunk to zero when they finish, so the scale is set back to one before
			// the sequence starts.
			coin.transform.localScale = Vector3.one;
			Sequence sequence = DOTween.Sequence();
			// The 0.5 s burst runs together with a 180 to 359 degree spin, then a 0.5 to 1.2 s
			// flight to the target.
			sequence.Append(coin.transform.DOMove(burstPositions[i], 0.5f).SetEase(Ease.OutBack));
			sequence.Join(coin.transform.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(180, 360)), 0.5f, RotateMode.FastBeyond360));
			sequence.Append(coin.transform.DOMove(flyTarget, UnityEngine.Random.Range(0.5f, 1.2f)).SetEase(Ease.InSine));
			sequence.OnComplete(delegate
			{
				// Hides the coin, returns it to the parent and gives it a new random angle, so the
				// next Play starts from rest.
				coin.transform.localScale = Vector3.zero;
				coin.position = parentOfCurrency.transform.position;
				coin.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 360));
				callback?.Invoke();
				// The closure shares finishedCount across all coins, so it counts finished sequences.
				finishedCount++;
				// If Awake made no coins, no sequence runs and completeCallback never fires.
				if (finishedCount == currencyObj.Count)
				{
					completeCallback?.Invoke();
				}
			});
			sequence.Play();
		}
	}

	private void CreateParent()
	{
		if (parentOfCurrency == null)
		{
			GameObject parentObject = new GameObject("parentOfCurrency");
			parentOfCurrency = parentObject.transform;
			parentOfCurrency.SetParent(base.transform);
			parentOfCurrency.position = startPos;
			parentOfCurrency.localScale = Vector3.one;
		}
	}

	private Transform CreateCurrencyObj()
	{
		// Needs `prefab` assigned. The position is set in world space after parenting, so every
		// coin starts exactly on the parent.
		GameObject coin = UnityEngine.Object.Instantiate(prefab.gameObject);
		coin.SetActive(true);
		coin.transform.SetParent(parentOfCurrency);
		coin.transform.localScale = Vector3.one;
		coin.transform.position = parentOfCurrency.transform.position;
		coin.transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 360));
		return coin.transform;
	}
}
