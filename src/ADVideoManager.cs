/*
 * Wraps one rewarded-video ad object from the ad SDK. Init creates it, routes every SDK event to a
 * private handler and starts the first load. ViewVideo records the caller's success and fail
 * callbacks and a tracking tag, then pauses the game and shows the ad. The handlers log tracking
 * events and, on reward, close or failure, clear the UI mask and resume audio. A verified reward
 * also runs SuccessCallback and loads the next ad. Init must run before LoadAd, ShowAd or IsReady,
 * because _rewardVideoAd stays null until then.
 */
using System;
using ByteDance.Union;
using UnityEngine;

public class ADVideoManager : SingletonUnity<ADVideoManager>
{
	/// <summary>
	/// Replaced on each ViewVideo call and invoked from OnAD_PLAYSUCCESS only after the SDK
	/// verifies a reward.
	/// </summary>
	public System.Action SuccessCallback;

	/// <summary>
	/// Invoked on a show or render failure and on a play failure, but not on a plain close.
	/// </summary>
	public System.Action FailCallback;

	public System.Action PreLoadRewardAdCallback;

	/// <summary>
	/// Cleared by ViewVideo and set only by a verified reward in OnAD_REWARD; OnAD_PLAYSUCCESS does
	/// nothing while it is false.
	/// </summary>
	private bool IsAdReward;

	/// <summary>
	/// Tag passed to ViewVideo; it is appended to "Ads_" to form the tracking event sent on
	/// success.
	/// </summary>
	private string TDTraceEventName = string.Empty;

	private LGAbsRewardVideoAd _rewardVideoAd;

	/// <summary>
	/// Play-failure counter that limits reloads in OnAD_PLAYFAILED; it is reset to 0 after a
	/// rewarded play.
	/// </summary>
	private int FailedTimes;

	[Header("android 广告位ID,Android 平台必填")]
	public string androidAdId = "YOUR_ANDROID_AD_UNIT_ID";

	[Header("iOS 广告位ID,iOS 平台必填")]
	public string iOSAdId = "YOUR_IOS_AD_UNIT_ID";

	[Header("用户ID 或者设备ID 唯一标识用户 * 必传参数")]
	public string userID;

	[Header("横屏/竖屏")]
	public ORIENTATION orientation = ORIENTATION.VERTICAL;

	[Header("奖励名称")]
	public string rewardName;

	[Header("奖励数量")]
	public int rewardAmount;

	[Header("请求广告尺寸")]
	public Vector2Int expectedImageSize = new Vector2Int(1080, 1920);

	[Header("透传信息对应的Key")]
	public string mediaExtraKey;

	[Header("透传信息")]
	public string mediaExtra;

	[Header("广告展示场景,默认为自定义场景,ShowAdWithSenseInfo() 用到")]
	public LGRitScenesType ritScenesType;

	[Header("自定义场景信息,ShowAdWithSenseInfo() 用到")]
	public string customRitScenes;

	[Header("是否弹出下载弹窗")]
	public bool isPopDownLoadWindow;

	public void Init()
	{
		// Each Init call creates a new ad object and stores it here, and every later call in this
		// class goes through it.
		_rewardVideoAd = ByteDance.Union.LGSDKAd.MediationAdService.CreateRewardVideoAd();
		_rewardVideoAd.OnAdVideoDidSkip = delegate
		{
			OnAD_SKIPPEDVIDEO();
		};
		_rewardVideoAd.OnRewardAdLoaded = delegate
		{
			OnAD_DOWNLOADED();
		};
		_rewardVideoAd.OnRewardAdCached = delegate
		{
			OnAD_CACHED();
		};
		_rewardVideoAd.OnLoadError = delegate
		{
			OnAD_LOADERROR();
		};
		_rewardVideoAd.OnAdShow_Interaction = delegate
		{
			OnAD_SHOWED();
		};
		_rewardVideoAd.OnAdClose_Interaction = delegate
		{
			OnAD_CLOSED();
		};
		// Only the verification flag is forwarded; the float and string arguments are ignored.
		_rewardVideoAd.OnRewardAdVerify_Interaction = delegate(bool b, float f, string arg3)
		{
			OnAD_REWARD(b);
		};
		_rewardVideoAd.OnVideoError_Interaction = delegate
		{
			OnAD_PLAYFAILED();
		};
		_rewardVideoAd.OnVideoComplete_Interaction = delegate
		{
			OnAD_COMPLETE();
		};
		_rewardVideoAd.OnAdClick_Interaction = delegate
		{
			OnAD_CLICK();
		};
		_rewardVideoAd.OnAdShowFail_Interaction = delegate(int code, string message)
		{
			OnAD_VIEWRENDERFAIL();
		};
		// Starts loading right away so that an ad may be ready by the first ViewVideo call.
		LoadAd();
		Debug.Log("====ADVideoManager===Init===");
	}

	private void Start()
	{
	}

	private void OnAD_CLICK()
	{
		GameManager.TrackEvent("OnAD_CLICK");
	}

	private void OnAD_COMPLETE()
	{
		GameManager.TrackEvent("OnAD_COMPLETE");
	}

	private void OnAD_CACHED()
	{
		GameManager.TrackEvent("OnAD_CACHED");
	}

	private void OnAD_LOADERROR()
	{
		// A load error starts another load at once; this path does not touch FailedTimes.
		LoadAd();
		GameManager.TrackEvent("OnAD_LOADERROR");
	}

	private void OnAD_SKIPPEDVIDEO()
	{
		GameManager.TrackEvent("OnAD_SKIPPEDVIDEO");
	}

	/// <summary>
	/// An ad that cannot be shown ends the request: the mask closes, audio and the paused game go
	/// on (the app never lost focus to the ad) and the fail callback runs.
	/// </summary>
	private void OnAD_VIEWRENDERFAIL()
	{
		GameManager.TrackEvent("OnAD_VIEWRENDERFAIL");
		if (SingletonUnity<UIManager>.Instance != null)
		{
			SingletonUnity<UIManager>.Instance.CloseMask();
		}
		if (SingletonUnity<SoundManager>.Instance != null)
		{
			SingletonUnity<SoundManager>.Instance.GoonMusic();
			SingletonUnity<SoundManager>.Instance.GoonSound();
		}
		GameManager.GoonGame();
		FailCallback?.Invoke();
	}

	private void OnAD_SHOWED()
	{
		GameManager.TrackEvent("OnAD_SHOWED");
	}

	private void OnAD_DOWNLOADED()
	{
		GameManager.TrackEvent("OnAD_DOWNLOADED");
	}

	private void OnAD_PLAYED()
	{
		GameManager.TrackEvent("OnAD_PLAYED");
		if (SingletonUnity<SoundManager>.Instance != null)
		{
			SingletonUnity<SoundManager>.Instance.GoonMusic();
			SingletonUnity<SoundManager>.Instance.GoonSound();
		}
	}

	/// <summary>
	/// A close clears the mask and resumes audio but runs no callback and does not call GoonGame.
	/// </summary>
	private void OnAD_CLOSED()
	{
		GameManager.TrackEvent("OnAD_CLOSED");
		if (SingletonUnity<UIManager>.Instance != null)
		{
			SingletonUnity<UIManager>.Instance.CloseMask();
		}
		if (SingletonUnity<SoundManager>.Instance != null)
		{
			SingletonUnity<SoundManager>.Instance.GoonMusic();
			SingletonUnity<SoundManager>.Instance.GoonSound();
		}
	}

	/// <summary>
	/// FailedTimes rises on entry and again when a reload is started. From 0, the first failure
	/// gives 1, reloads and ends at 2; the second failure gives 3 and does not reload.
	/// </summary>
	private void OnAD_PLAYFAILED()
	{
		FailedTimes++;
		if (SingletonUnity<UIManager>.Instance != null)
		{
			SingletonUnity<UIManager>.Instance.CloseMask();
		}
		if (SingletonUnity<SoundManager>.Instance != null)
		{
			SingletonUnity<SoundManager>.Instance.GoonMusic();
			SingletonUnity<SoundManager>.Instance.GoonSound();
		}
		GameManager.TrackEvent("OnAD_PLAYFAILED");
		FailCallback?.Invoke();
		if (FailedTimes < 3)
		{
			LoadAd();
			FailedTimes++;
		}
	}

	/// <summary>
	/// Builds a request from the inspector fields and starts an asynchronous load; the result comes
	/// back through OnRewardAdLoaded or OnLoadError.
	/// </summary>
	public void LoadAd()
	{
		LGRewardVideoAdRequestParams lGRewardVideoAdRequestParams = new LGRewardVideoAdRequestParams();
		LGBaseAdRequestParams.ExpectedImageSize expectedImageSize = new LGBaseAdRequestParams.ExpectedImageSize(this.expectedImageSize.x, this.expectedImageSize.y);
		lGRewardVideoAdRequestParams.expectedImageSize = expectedImageSize;
		lGRewardVideoAdRequestParams.ios_AdId = iOSAdId;
		lGRewardVideoAdRequestParams.android_AdId = androidAdId;
		lGRewardVideoAdRequestParams.userID = userID;
		// The enum is sent as its int value.
		lGRewardVideoAdRequestParams.videoPlayOrientation = (int)orientation;
		lGRewardVideoAdRequestParams.rewardName = rewardName;
		lGRewardVideoAdRequestParams.rewardAmount = rewardAmount;
		lGRewardVideoAdRequestParams.mediaExtra = mediaExtra;
		lGRewardVideoAdRequestParams.mediaExtraKey = mediaExtraKey;
		lGRewardVideoAdRequestParams.isPopDownLoadWindow = isPopDownLoadWindow;
		_rewardVideoAd.LoadRewardAd(lGRewardVideoAdRequestParams);
	}

	private void OnAD_REWARD(bool result)
	{
		// A false verification does nothing, so the ad's close is the only thing that clears the
		// mask.
		if (result)
		{
			GameManager.TrackEvent("OnAD_REWARD");
			IsAdReward = true;
			OnAD_PLAYSUCCESS();
		}
	}

	private void OnAD_PLAYSUCCESS()
	{
		if (IsAdReward)
		{
			Debug.Log("====GameData.IsMusic====" + GameData.IsMusic);
			if (GameManager.CurSceneData != null)
			{
				// Assigning through the SceneData property saves the new count at once.
				GameManager.CurSceneData.ViewAdNum++;
			}
			// The caller's callback runs before the tracking events and before the mask is
			// cleared.
			SuccessCallback?.Invoke();
			GameManager.TrackEvent("OnAD_PLAYSUCCESS");
			GameManager.TrackEvent("Ads_" + TDTraceEventName);
			if (SingletonUnity<SoundManager>.Instance != null)
			{
				SingletonUnity<SoundManager>.Instance.GoonMusic();
				SingletonUnity<SoundManager>.Instance.GoonSound();
			}
			if (SingletonUnity<UIManager>.Instance != null)
			{
				SingletonUnity<UIManager>.Instance.CloseMask();
			}
			// Preloads the next ad and resets the failure count, so each rewarded play gives later
			// failures a fresh retry budget.
			LoadAd();
			FailedTimes = 0;
		}
	}

	/// <summary>
	/// Pauses audio and the game and shows the mask, then shows the ad. If no ad is ready, ShowAd
	/// starts a reload and reports a show failure, which runs the fail callback and clears the mask
	/// and the pause.
	/// </summary>
	public void ViewVideo(Action successCallback, Action failCallback, string who)
	{
		IsAdReward = false;
		SuccessCallback = successCallback;
		FailCallback = failCallback;
		TDTraceEventName = who;
		GameManager.TrackEvent("ViewVideo");
		Debug.Log("=====" + who + "==ViewVideo====");
		// Unlike the handlers, these lines do not null-check the singletons.
		SingletonUnity<SoundManager>.Instance.PauseMusic();
		SingletonUnity<SoundManager>.Instance.PauseSound();
		GameManager.PauseGame();
		SingletonUnity<UIManager>.Instance.ShowMask();
		ShowAd();
	}

	public void PreLoadRewardAd(System.Action preLoadRewardAdCallback)
	{
		GameGlobal.IsNetwork();
	}

	public bool IsReady()
	{
		// Reports the SDK's own readiness flag.
		return _rewardVideoAd.IsReady();
	}

	public void ShowAd()
	{
		// If the ad is not ready, the method reloads and then reports a render failure, so
		// FailCallback runs synchronously inside the caller's ViewVideo.
		if (_rewardVideoAd.IsReady())
		{
			_rewardVideoAd.ShowRewardAd();
			return;
		}
		Debug.Log("====播放广告时广告未准备好===重新拉取==");
		LoadAd();
		OnAD_VIEWRENDERFAIL();
	}

	/// <summary>
	/// Disposes the SDK ad object and drops all callback references.
	/// </summary>
	private void OnDestroy()
	{
		if (_rewardVideoAd != null)
		{
			_rewardVideoAd.Dispose();
		}
		SuccessCallback = null;
		FailCallback = null;
		PreLoadRewardAdCallback = null;
	}
}
