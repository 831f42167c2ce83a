/*
 * Works like FlyEffect, but always makes 50 pieces, and each piece gets a random sprite from
 * SpriteManager. Instead of flying to a target, each piece bursts outward and then falls to world
 * y = 0 while fading out. As before, callback runs per piece and completeCallback runs once after
 * the last one.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FlyEffectEx : MonoBehaviour
{
	private List<Transform> currencyObj = new List<Transform>();

	public Image prefab;

	public float range;

	public float timeToBoom;

	public float timeToCollect;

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
		_startPos = base.transform.position;
		// Fixed count; no min or max fields are used.
		int pieceCount = 50;
		CreateParent();
		for (int i = 0; i < pieceCount; i++)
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

	public void Play(Action callback, Action completeCallback = null)
	{
		List<Vector3> burstPositions = new List<Vector3>();
		foreach (Transform item in currencyObj)
		{
			Vector3 burstPos = UnityEngine.Random.insideUnitCircle;
			burstPos = burstPos * range + item.transform.position;
			burstPositions.Add(burstPos);
			item.DOScale(1.5f, 0.2f);
		}
		int finishedCount = 0;
		for (int i = 0; i < currencyObj.Count; i++)
		{
			Transform piece = currencyObj[i];
			Image image = piece.GetComponent<Image>();
			// The previous play faded alpha to 0, so the colour is reset to opaque white first.
			image.color = Color.white;
			piece.transform.localScale = Vector3.one;
			Sequence sequence = DOTween.Sequence();
			sequence.Append(piece.transform.DOMove(burstPositions[i], 0.5f).SetEase(Ease.OutBack));
			sequence.Join(piece.transform.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(180, 360)), 0.5f, RotateMode.FastBeyond360));
			// The fall and the fade share this duration, 1.5 to 3 s, so a piece becomes fully
			// transparent just as it reaches y = 0.
			float fallDuration = UnityEngine.Random.Range(1.5f, 3f);
			// Targets world y = 0, not the parent's height, and keeps x and z from the burst
			// position.
			sequence.Append(piece.transform.DOMoveY(0f, fallDuration).SetEase(Ease.InSine));
			sequence.Join(image.DOFade(0f, fallDuration).SetEase(Ease.InSine));
			sequence.OnComplete(delegate
			{
				// The piece is reset to the parent, hidden and given a new angle, so the pool can
				// be played again.
				piece.transform.localScale = Vector3.zero;
				piece.position = parentOfCurrency.transform.position;
				piece.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 360));
				callback?.Invoke();
				// The closure shares this counter across all pieces, so completeCallback fires
				// after the 50th completion.
				finishedCount++;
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
		GameObject piece = UnityEngine.Object.Instantiate(prefab.gameObject);
		piece.SetActive(true);
		piece.transform.SetParent(parentOfCurrency);
		piece.transform.localScale = Vector3.one;
		piece.transform.position = parentOfCurrency.transform.position;
		piece.transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 360));
		// The int Range(1, 11) gives 1 to 10, so the sprite names used are "caidai1" through
		// "caidai10".
		int spriteIndex = UnityEngine.Random.Range(1, 11);
		string spriteName = "caidai" + spriteIndex;
		Image image = piece.GetComponent<Image>();
		if (image != null)
		{
			image.sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(spriteName);
			// Sizes the Image to the sprite's own pixel size, so pieces can differ in size.
			image.SetNativeSize();
		}
		return piece.transform;
	}
}
