using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confetti burst that always uses 50 pieces, which rise out then fall to world Y = 0 while fading.
/// </summary>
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
		int num = 50;
		CreateParent();
		for (int i = 0; i < num; i++)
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
		List<Vector3> list = new List<Vector3>();
		foreach (Transform item in currencyObj)
		{
			Vector3 vector = UnityEngine.Random.insideUnitCircle;
			vector = vector * range + item.transform.position;
			list.Add(vector);
			item.DOScale(1.5f, 0.2f);
		}
		int num = 0;
		for (int i = 0; i < currencyObj.Count; i++)
		{
			Transform obj = currencyObj[i];
			Image component = obj.GetComponent<Image>();
			// Alpha is reset to full because the last Play faded it to 0.
			component.color = Color.white;
			obj.transform.localScale = Vector3.one;
			Sequence sequence = DOTween.Sequence();
			sequence.Append(obj.transform.DOMove(list[i], 0.5f).SetEase(Ease.OutBack));
			sequence.Join(obj.transform.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(180, 360)), 0.5f, RotateMode.FastBeyond360));
			// Each piece falls and fades over 1.5 to 3 seconds, so the pieces land at different
			// times.
			float num2 = UnityEngine.Random.Range(1.5f, 3f);
			sequence.Append(obj.transform.DOMoveY(0f, num2).SetEase(Ease.InSine));
			sequence.Join(component.DOFade(0f, num2).SetEase(Ease.InSine));
			sequence.OnComplete(delegate
			{
				obj.transform.localScale = Vector3.zero;
				obj.position = parentOfCurrency.transform.position;
				obj.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 360));
				callback?.Invoke();
				num++;
				if (num == currencyObj.Count)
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
			GameObject gameObject = new GameObject("parentOfCurrency");
			parentOfCurrency = gameObject.transform;
			parentOfCurrency.SetParent(base.transform);
			parentOfCurrency.position = startPos;
			parentOfCurrency.localScale = Vector3.one;
		}
	}

	private Transform CreateCurrencyObj()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab.gameObject);
		gameObject.SetActive(true);
		gameObject.transform.SetParent(parentOfCurrency);
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.position = parentOfCurrency.transform.position;
		gameObject.transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 360));
		// Picks one of ten sprites: the int Range gives 1 to 10.
		int num = UnityEngine.Random.Range(1, 11);
		string sprite = "caidai" + num;
		Image component = gameObject.GetComponent<Image>();
		if (component != null)
		{
			component.sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(sprite);
			// SetNativeSize makes each piece take its sprite's own size, so the prefab's rect size
			// is not kept.
			component.SetNativeSize();
		}
		return gameObject.transform;
	}
}
