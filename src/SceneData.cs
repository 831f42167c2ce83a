/*
 * Holds per-scene progress values. Every property setter writes its value to SaveDataLocal at
 * once, under a key made of a prefix plus SceneID; Init reads the values back into the fields.
 * PDBestRecord is stored separately as JSON and is written only when SavePDBestRecord is called,
 * since changing its list triggers no save. Setters and Init must use the exact same key strings.
 * Some keys have no underscore before the ID, for example "GAME_touchAttack" + 3 gives
 * "GAME_touchAttack3".
 */
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneData
{
	/// <summary>
	/// Part of every storage key, so it identifies which scene's saved values are read and written.
	/// </summary>
	public int SceneID;

	private int targetNum;

	private int viewAdNum;

	private string leaveGameTime;

	private string startGameTime;

	private int offlineDoubleTime;

	private bool isFirstEnterScene;

	private int touchAttack;
    //游戏内天数
	private int inGameDays;
    //当前小时 前端
	private int inGameNowTime;
    //当前头衔
	private int curTitleID;
    //是否弹出好评
	private bool isPopupFiveStar;
    //头衔时间
	private int weekGetTitle;
    //判定次数
	private int pingdingNum;
    //判定失败次数
	private int pingdingFailNum;
    //纪录
	private int bestNumber;
    //每天获得的钻石数量
	private int gameDayReceiveDiamondNum;
    //恐头每天看广告数量
	private int dailyKongtouNum;
    //科技每天看广告数量
	private int dailyKejiNum;
    //宣传每天看广告数量
	private int dailyXuanchuanNum;
    //Boss每天看广告数量
	private int dailyBossNum;
	/// <summary>
	/// Its list can be changed freely; nothing is persisted until SavePDBestRecord runs.
	/// </summary>
	public PingdingBestRecord PDBestRecord;

	public int TargetNum
	{
		get
		{
			return targetNum;
		}
		set
		{
			targetNum = value;
			SaveDataLocal.SaveData_int("GAME_targetNum_" + SceneID, targetNum);
		}
	}

	public int ViewAdNum
	{
		get
		{
			return viewAdNum;
		}
		set
		{
			viewAdNum = value;
			// `ViewAdNum++` reads this value and writes it back through the setter, so each
			// increment is saved.
			SaveDataLocal.SaveData_int("GAME_viewAdNum_" + SceneID, viewAdNum);
		}
	}

	public string LeaveGameTime
	{
		get
		{
			return leaveGameTime;
		}
		set
		{
			leaveGameTime = value;
			SaveDataLocal.SaveData_string("GAME_leaveGameTime_" + SceneID, leaveGameTime);
		}
	}

	public string StartGameTime
	{
		get
		{
			return startGameTime;
		}
		set
		{
			startGameTime = value;
			SaveDataLocal.SaveData_string("GAME_startGameTime" + SceneID, startGameTime);
		}
	}

	public int OfflineDoubleTime
	{
		get
		{
			return offlineDoubleTime;
		}
		set
		{
			offlineDoubleTime = value;
			// Negative values are clamped before saving; for example, -5 is stored as 0.
			if (offlineDoubleTime < 0)
			{
				offlineDoubleTime = 0;
			}
			SaveDataLocal.SaveData_int("GAME_offlineDoubleTime" + SceneID, offlineDoubleTime);
		}
	}

	public bool IsFirstEnterScene
	{
		get
		{
			return isFirstEnterScene;
		}
		set
		{
			isFirstEnterScene = value;
			SaveDataLocal.SaveData_bool("GAME_isFristEnterScene" + SceneID, isFirstEnterScene);
		}
	}

	public int TouchAttack
	{
		get
		{
			return touchAttack;
		}
		set
		{
			touchAttack = value;
			SaveDataLocal.SaveData_int("GAME_touchAttack" + SceneID, touchAttack);
		}
	}

	public int InGameDays
	{
		get
		{
			return inGameDays;
		}
		set
		{
			inGameDays = value;
			SaveDataLocal.SaveData_int("GAME_inGameDays_" + SceneID, inGameDays);
		}
	}

	public int InGameNowTime
	{
		get
		{
			return inGameNowTime;
		}
		set
		{
			inGameNowTime = value;
			SaveDataLocal.SaveData_int("GAME_inGameNowTime_" + SceneID, inGameNowTime);
		}
	}

	public int CurTitleID
	{
		get
		{
			return curTitleID;
		}
		set
		{
			curTitleID = value;
			// Only 0 is replaced, by 1; any other value is stored as given, including negatives.
			if (curTitleID == 0)
			{
				curTitleID = 1;
			}
			SaveDataLocal.SaveData_int("GAME_curTitleID_" + SceneID, curTitleID);
		}
	}

	public bool IsPopupFiveStar
	{
		get
		{
			return isPopupFiveStar;
		}
		set
		{
			isPopupFiveStar = value;
			SaveDataLocal.SaveData_bool("GAME_isPopupFiveStar_" + SceneID, isPopupFiveStar);
		}
	}

	public int WeekGetTitle
	{
		get
		{
			return weekGetTitle;
		}
		set
		{
			weekGetTitle = value;
			SaveDataLocal.SaveData_int("GAME_weekGetTitle_" + SceneID, weekGetTitle);
		}
	}

	public int PingdingNum
	{
		get
		{
			return pingdingNum;
		}
		set
		{
			pingdingNum = value;
			SaveDataLocal.SaveData_int("GAME_pingdingNum_" + SceneID, pingdingNum);
		}
	}

	public int PingdingFailNum
	{
		get
		{
			return pingdingFailNum;
		}
		set
		{
			pingdingFailNum = value;
			SaveDataLocal.SaveData_int("GAME_pingdingFailNum_" + SceneID, pingdingFailNum);
		}
	}

	public int BestNumber
	{
		get
		{
			return bestNumber;
		}
		set
		{
			bestNumber = value;
			SaveDataLocal.SaveData_int("GAME_bestNumber_" + SceneID, bestNumber);
		}
	}

	public int GameDayReceiveDiamondNum
	{
		get
		{
			return gameDayReceiveDiamondNum;
		}
		set
		{
			gameDayReceiveDiamondNum = value;
			SaveDataLocal.SaveData_int("GAME_gameDayReceiveDiamondNum_" + SceneID, gameDayReceiveDiamondNum);
		}
	}

	public int DailyKongtouNum
	{
		get
		{
			return dailyKongtouNum;
		}
		set
		{
			dailyKongtouNum = value;
			SaveDataLocal.SaveData_int("GAME_dailyKongtouNum_" + SceneID, dailyKongtouNum);
		}
	}

	public int DailyKejiNum
	{
		get
		{
			return dailyKejiNum;
		}
		set
		{
			dailyKejiNum = value;
			SaveDataLocal.SaveData_int("GAME_dailyKejiNum_" + SceneID, dailyKejiNum);
		}
	}

	public int DailyXuanchuanNum
	{
		get
		{
			return dailyXuanchuanNum;
		}
		set
		{
			dailyXuanchuanNum = value;
			SaveDataLocal.SaveData_int("GAME_dailyXuanchuanNum_" + SceneID, dailyXuanchuanNum);
		}
	}

	public int DailyBossNum
	{
		get
		{
			return dailyBossNum;
		}
		set
		{
			dailyBossNum = value;
			SaveDataLocal.SaveData_int("GAME_dailyBossNum_" + SceneID, dailyBossNum);
		}
	}

	/// <summary>
	/// Sets the ID and an empty record but reads nothing from storage; call Init and
	/// LoadPDBestRecord to load.
	/// </summary>
	public SceneData(int id)
	{
		SceneID = id;
		PDBestRecord = new PingdingBestRecord();
	}

	/// <summary>
	/// Loads every field except startGameTime, offlineDoubleTime and touchAttack, which stay at
	/// default. Fields are assigned directly so that loading does not save again.
	/// </summary>
	public void Init()
	{
		targetNum = SaveDataLocal.LoadData_int("GAME_targetNum_" + SceneID, 0);
		viewAdNum = SaveDataLocal.LoadData_int("GAME_viewAdNum_" + SceneID, 0);
		leaveGameTime = SaveDataLocal.LoadData_string("GAME_leaveGameTime_" + SceneID, "");
		isFirstEnterScene = SaveDataLocal.LoadData_bool("GAME_isFristEnterScene" + SceneID, false);
		inGameDays = SaveDataLocal.LoadData_int("GAME_inGameDays_" + SceneID, 0);
		inGameNowTime = SaveDataLocal.LoadData_int("GAME_inGameNowTime_" + SceneID, 0);
		// A missing key yields 1, and a stored 0 is also turned into 1 below, matching the setter.
		curTitleID = SaveDataLocal.LoadData_int("GAME_curTitleID_" + SceneID, 1);
		if (curTitleID == 0)
		{
			curTitleID = 1;
		}
		isPopupFiveStar = SaveDataLocal.LoadData_bool("GAME_isPopupFiveStar_" + SceneID, false);
		// This counter defaults to 1, while the other counters default to 0.
		weekGetTitle = SaveDataLocal.LoadData_int("GAME_weekGetTitle_" + SceneID, 1);
		pingdingNum = SaveDataLocal.LoadData_int("GAME_pingdingNum_" + SceneID, 0);
		pingdingFailNum = SaveDataLocal.LoadData_int("GAME_pingdingFailNum_" + SceneID, 0);
		bestNumber = SaveDataLocal.LoadData_int("GAME_bestNumber_" + SceneID, 0);
		dailyKejiNum = SaveDataLocal.LoadData_int("GAME_dailyKejiNum_" + SceneID, 0);
		dailyXuanchuanNum = SaveDataLocal.LoadData_int("GAME_dailyXuanchuanNum_" + SceneID, 0);
		dailyBossNum = SaveDataLocal.LoadData_int("GAME_dailyBossNum_" + SceneID, 0);
		dailyKongtouNum = SaveDataLocal.LoadData_int("GAME_dailyKongtouNum_" + SceneID, 0);
		gameDayReceiveDiamondNum = SaveDataLocal.LoadData_int("GAME_gameDayReceiveDiamondNum_" + SceneID, 0);
	}

	public void SavePDBestRecord()
	{
		// The list is stored as a JSON object, for example {"record":[3,5]}.
		string value = JsonUtility.ToJson(PDBestRecord);
		SaveDataLocal.SaveData_string("GAME_PDBestRecord_" + SceneID, value);
	}

	public void LoadPDBestRecord()
	{
		string text = SaveDataLocal.LoadData_string("GAME_PDBestRecord_" + SceneID, "");
		// An empty string means nothing was saved, so the empty record from the constructor is
		// kept.
		if (text != "")
		{
			PDBestRecord = JsonUtility.FromJson<PingdingBestRecord>(text);
		}
	}
}
