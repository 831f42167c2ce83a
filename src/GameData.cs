/*
 * Holds the saved game state in static fields, most of them behind a property whose setter writes
 * the value straight to SaveDataLocal under a GAME_ key. Init must run first: it registers the
 * PROPERTY_CHANGED handler, reloads each saved value with its fallback, and indexes the event and
 * attach-event tables by player level. LevelUp snapshots money and calendar into MoneySaved and
 * PromotionDate, and BackToCurrentLevelBegin restores them. GetCompetitors draws rival names from
 * the player-name table, and GetRank places the player among those rivals by answer accuracy. A
 * list or dictionary changed in place is saved only when its setter or an explicit save follows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;
using System.Linq;


/// <summary>
/// Every member except OnDestroy is static, so all state lives for the whole process and is shared
/// by every caller.
/// </summary>
public class GameData : MonoBehaviour
{
    private static int lastRankIndex;
    private static int moneySaved;
    /// <summary>
    /// Volume levels are kept in memory only. Unlike IsSound and IsMusic, they have no saved key
    /// and start at 1 on each run.
    /// </summary>
    public static float SoundVolume = 1f;
    public static float MusicVolume = 1f;
    private static DateTime promotionDate;
    private static DateTime kpiDate;
    private static string userID;
    /// <summary>
    /// Rival list for the current level. LevelUp and Reset replace it with a new list from
    /// GetCompetitors and save it through ListCompetitors.
    /// </summary>
    private static List<Competitor> listCompetitors = new List<Competitor>();
    /// <summary>
    /// The TotalCountOfOptions value at GetRank's last rescoring of rival points. It is not saved,
    /// so it starts at 0 each run.
    /// </summary>
    private static int RankTotalCountOfOptions = 0;
    /// <summary>
    /// Maps a PlayerLevel to the IDs of every TEventContent row at that level. Init fills it in
    /// table order, and Random_shuffle can reorder it.
    /// </summary>
    public static Dictionary<int, List<int>> DicEventContent = new Dictionary<int, List<int>>();
    /// <summary>
    /// The same index built for TAttachEvents rows; Random_shuffle shuffles it together with
    /// DicEventContent.
    /// </summary>
    public static Dictionary<int, List<int>> DicEventContentAttach = new Dictionary<int, List<int>>();

    /// <summary>
    /// Reads TEventContent and TAttachEvents output arrays directly rather than through their lazy
    /// getters, so both tables must already be loaded. Most values go straight into the fields,
    /// bypassing the setters, so nothing is written back except the fallbacks assigned through
    /// UserID, PlayerBorn and StartGameDate below.
    /// </summary>
    public static void Init()
    {
        // PropertyChanged adds each broadcast value to DicProperty and saves it; OnDestroy removes
        // this listener.
        SingletonUnity<NotificationManager>.Instance.AddListener<int, int>("PROPERTY_CHANGED", PropertyChanged);
        // The IsSound and IsMusic setters store 1 or 0, and only 1 reads back as on.
        isSound = SaveDataLocal.LoadData_int("GAME_ISSOUND", 1) == 1 ? true : false;
        isMusic = SaveDataLocal.LoadData_int("GAME_ISMUSIC", 1) == 1 ? true : false;

        playerName = SaveDataLocal.LoadData_string("GAME_PLAYERNAME");

        userID = SaveDataLocal.LoadData_string("GAME_UserID");
        // Assigning through UserID rather than userID lets the setter save the new GUID, so later
        // runs read back the same ID.
        if (string.IsNullOrEmpty(UserID))
        {
            UserID = Guid.NewGuid().ToString();
        }
        // A missing or unparsable calendar starts the clock on 1 September of the current real
        // year. This fallback goes into the field and is not saved here.
        if (!DateTime.TryParse(SaveDataLocal.LoadData_string("GAME_GameCalendar"), out gameCalendar))
        {
            gameCalendar = new DateTime(DateTime.Now.Year, 9, 1);
        }

        // A career date that is missing or cannot be parsed starts the career on 1 July of the
        // next real year.
        if (!DateTime.TryParse(SaveDataLocal.LoadData_string("GAME_StartCareerDate"), out startCareerDate))
        {
            startCareerDate = new DateTime(DateTime.Now.Year + 1, 7, 1);
        }
        // PlayerBorn falls back to 22 years before the calendar, so gameCalendar must be loaded
        // first. A calendar in year Y gives the same day in year Y − 22.
        if (!DateTime.TryParse(SaveDataLocal.LoadData_string("GAME_PlayerBorn"), out playerBorn))
        {
            PlayerBorn = GameCalendar.AddYears(-22);
        }
        if (!DateTime.TryParse(SaveDataLocal.LoadData_string("GAME_startGameDate"), out startGameDate))
        {
            StartGameDate = gameCalendar;
        }
        // A failed parse leaves these at DateTime.MinValue, because TryParse sets its out value to
        // the default. Nothing is saved until LevelUp assigns them.
        DateTime.TryParse(SaveDataLocal.LoadData_string("GAME_KpiDate"), out kpiDate);
        DateTime.TryParse(SaveDataLocal.LoadData_string("GAME_PromotionDate"), out promotionDate);
        jobPosition = SaveDataLocal.LoadData_int("GAME_JobPosition", 1);
        moneySaved = SaveDataLocal.LoadData_int("GAME_MoneySaved", 0);
        eventContentIndex = SaveDataLocal.LoadData_int("GAME_EventContentIndex");
        eventContentAttachIndex = SaveDataLocal.LoadData_int("GAME_EventContentAttachIndex");
        lastRankIndex = SaveDataLocal.LoadData_int("GAME_LastRankIndex");
        levelProgress = SaveDataLocal.LoadData_int("GAME_LEVELPROGRESS");
        pureContentOptionProgress = SaveDataLocal.LoadData_int("GAME_PureContentOptionProgress", 1);
        eventContentOptionProgress = SaveDataLocal.LoadData_int("GAME_EventContentOptionProgress");
        eventContentProgress = SaveDataLocal.LoadData_int("GAME_EventContentProgress");
        nextInteractiveProgress = SaveDataLocal.LoadData_int("GAME_NextInteractiveProgress", 1);
        collegeId = SaveDataLocal.LoadData_int("GAME_COLLEGEID", 1);
        specialityId = SaveDataLocal.LoadData_int("GAME_SPECIALITYID", 1);
        companyId = SaveDataLocal.LoadData_int("GAME_CompanyId", 0);
        jobId = SaveDataLocal.LoadData_int("GAME_JobId", 1);
        salary = SaveDataLocal.LoadData_int("GAME_Salary");
        money = SaveDataLocal.LoadData_int("GAME_Money");
        avatarId = SaveDataLocal.LoadData_int("GAME_Avatar", 1);
        totalPower = SaveDataLocal.LoadData_int("GAME_TotalPower");
        level = SaveDataLocal.LoadData_int("GAME_Level", 1);
        durationOfCompetition = SaveDataLocal.LoadData_int("GAME_DurationOfCompetition", 10);
        totalCountOfOptions = SaveDataLocal.LoadData_int("GAME_TotalCountOfOptions");
        totalCountOfCorrectOptions = SaveDataLocal.LoadData_int("GAME_TotalCountOfCorrectOptions");
        playerAge = SaveDataLocal.LoadData_int("GAME_playerAge", 22);
        isGetSalary = SaveDataLocal.LoadData_bool("GAME_IsGetSalary",false);
        string listEventJson = SaveDataLocal.LoadData_string("GAME_listEvent");
        string listEventStatusJson = SaveDataLocal.LoadData_string("GAME_listEventStatus");
        // The status list is read only when the event list was saved, so the two are expected to
        // be written together.
        if (!string.IsNullOrEmpty(listEventJson))
        {
            listEvent = JsonConvert.DeserializeObject<List<int>>(listEventJson);
            listEventStatus = JsonConvert.DeserializeObject<List<int>>(listEventStatusJson);
        }
        string dicEventsJson = SaveDataLocal.LoadData_string("GAME_DicEvents", string.Empty);
        if (!string.IsNullOrEmpty(dicEventsJson))
        {
            dicEvents = JsonConvert.DeserializeObject<Dictionary<int, int>>(dicEventsJson);
        }
        // The lists are appended to, not rebuilt, so each row appears once only when this runs on
        // empty dictionaries.
        for (int i = 0, max = TEventContent.Instance.output.Length; i < max; i++)
        {
            int id = TEventContent.Instance.output[i].ID;
            int PlayerLevel = TEventContent.Instance.output[i].PlayerLevel;
            if (DicEventContent.ContainsKey(TEventContent.Instance.output[i].PlayerLevel))
            {
                DicEventContent[PlayerLevel].Add(id);
            }
            else
            {
                List<int> temp3 = new List<int>();
                temp3.Add(id);
                DicEventContent.Add(PlayerLevel, temp3);
            }
        }
        for (int i = 0, max = TAttachEvents.Instance.output.Length; i < max; i++)
        {
            int id = TAttachEvents.Instance.output[i].ID;
            int PlayerLevel = TAttachEvents.Instance.output[i].PlayerLevel;
            if (DicEventContentAttach.ContainsKey(TAttachEvents.Instance.output[i].PlayerLevel))
            {
                DicEventContentAttach[PlayerLevel].Add(id);
            }
            else
            {
                List<int> temp3 = new List<int>();
                temp3.Add(id);
                DicEventContentAttach.Add(PlayerLevel, temp3);
            }
        }

        // Competitors and properties are stored through the Serialization wrapper with
        // JsonUtility, while the offers (whose DeadLine JsonUtility would drop) and the event lists
        // use Newtonsoft. Each key must be read back with the same serializer that wrote it.
        string listOffersJson = SaveDataLocal.LoadData_string("GAME_listOffers", string.Empty);
        if (!string.IsNullOrEmpty(listOffersJson))
        {
            listOffers = JsonConvert.DeserializeObject<List<EventContentOptionInfo>>(listOffersJson);
        }

        string listCompetitorsJson = SaveDataLocal.LoadData_string("GAME_ListCompetitors", string.Empty);
        if (!string.IsNullOrEmpty(listCompetitorsJson))
        {
            // The wrapper is needed because JsonUtility only serializes objects at the top level.
            // ToList here and ToDictionary below unwrap the result.
            listCompetitors = JsonUtility.FromJson<Serialization<Competitor>>(listCompetitorsJson).ToList();
        }


        string dicPropertyJson = SaveDataLocal.LoadData_string("GAME_DicProperty", string.Empty);
        if (!string.IsNullOrEmpty(dicPropertyJson))
        {
            dicProperty = JsonUtility.FromJson<Serialization<int, int>>(dicPropertyJson).ToDictionary();
        }
    }
    /// <summary>
    /// Like the other persisted properties, the getter only returns the field, and the setter saves
    /// on every assignment, even when the value is unchanged.
    /// </summary>
    public static int LastRankIndex
    {
        get
        {
            return lastRankIndex;
        }
        set
        {
            lastRankIndex = value;
            SaveDataLocal.SaveData_int("GAME_LastRankIndex", lastRankIndex);
        }
    }
    public static int MoneySaved
    {
        get
        {
            return moneySaved;
        }
        set
        {
            moneySaved = value;
            SaveDataLocal.SaveData_int("GAME_MoneySaved", moneySaved);
        }
    }
    public static DateTime PromotionDate
    {
        get
        {
            return promotionDate;
        }
        set
        {
            promotionDate = value;
            // Stored with the culture-dependent DateTime.ToString(), and read back in Init with
            // DateTime.TryParse under the current culture.
            SaveDataLocal.SaveData_string("GAME_PromotionDate", promotionDate.ToString());
        }
    }
    public static DateTime KpiDate
    {
        get
        {
            return kpiDate;
        }
        set
        {
            kpiDate = value;
            SaveDataLocal.SaveData_string("GAME_KpiDate", kpiDate.ToString());
        }
    }
    public static string UserID
    {
        get
        {
            return userID;
        }
        set
        {
            userID = value;
            SaveDataLocal.SaveData_string("GAME_UserID", userID);
        }
    }
    /// <summary>
    /// Removes the handler that Init registered.
    /// </summary>
    private void OnDestroy()
    {
        SingletonUnity<NotificationManager>.Instance.RemoveListener<int, int>("PROPERTY_CHANGED", PropertyChanged);
    }
    /// <summary>
    /// propertyValue is a change, not a total: it is added to the stored value, or becomes the
    /// value for a type not seen before. For example, a stored 10 and a broadcast of -3 leave 7.
    /// The whole dictionary is then reserialized and saved after every broadcast, under the key
    /// Init reads.
    /// </summary>
    private static void PropertyChanged(int propertyType, int propertyValue)
    {
        if (DicProperty.ContainsKey(propertyType))
        {
            DicProperty[propertyType] += propertyValue;
        }
        else
        {
            DicProperty.Add(propertyType, propertyValue);
        }
        string json = JsonUtility.ToJson(new Serialization<int, int>(DicProperty));
        SaveDataLocal.SaveData_string("GAME_DicProperty", json);
    }
    private static bool isGetSalary;
    public static bool IsGetSalary
    {
        get
        {
            return isGetSalary;
        }
        set
        {
            isGetSalary = value;
            SaveDataLocal.SaveData_bool("GAME_IsGetSalary", isGetSalary);
        }
    }
    private static int totalCountOfOptions;
    public static int TotalCountOfOptions
    {
        get
        {
            return totalCountOfOptions;
        }
        set
        {
            totalCountOfOptions = value;
            SaveDataLocal.SaveData_int("GAME_TotalCountOfOptions", totalCountOfOptions);
        }
    }
    private static int totalCountOfCorrectOptions;
    public static int TotalCountOfCorrectOptions
    {
        get
        {
            return totalCountOfCorrectOptions;
        }
        set
        {
            totalCountOfCorrectOptions = value;
            SaveDataLocal.SaveData_int("GAME_TotalCountOfCorrectOptions", totalCountOfCorrectOptions);
        }
    }
    /// <summary>
    /// Only assignment saves. Add or Remove on the returned list, or edits to its Competitor
    /// objects, stay in memory until the list is assigned again.
    /// </summary>
    public static List<Competitor> ListCompetitors
    {
        get
        {
            return listCompetitors;
        }
        set
        {
            listCompetitors = value;
            string json = JsonUtility.ToJson(new Serialization<Competitor>(listCompetitors));
            SaveDataLocal.SaveData_string("GAME_ListCompetitors", json);
        }
    }
    /// <summary>
    /// Returns a new list of fresh Competitor objects with only Name and AvatarId set. It stores
    /// nothing, so callers assign the result to ListCompetitors to keep it.
    /// </summary>
    public static List<Competitor> GetCompetitors()
    {
        // Truncating a float drawn between 7 and 10 gives 7, 8 or 9, and 10 only when the upper
        // bound itself is drawn.
        int competitorCount = (int)UnityEngine.Random.Range(7f, 10f);
        List<Competitor> result = new List<Competitor>();
        // Fisher–Yates shuffle done in place on the shared name table. This reorders TPlayerName
        // for every other reader. The int range excludes i + 1, so the target is 0..i.
        for (int i = 0, max = TPlayerName.Instance.output.Length; i < max; i++)
        {
            int target = UnityEngine.Random.Range(0, i + 1);
            PlayerNameInfo temp = TPlayerName.Instance.output[i];
            TPlayerName.Instance.output[i] = TPlayerName.Instance.output[target];
            TPlayerName.Instance.output[target] = temp;
        }
        // Takes the first competitorCount shuffled names, so the name table must hold at least
        // that many rows; the chosen rows are all distinct.
        for (int i = 0; i < competitorCount; i++)
        {
            Competitor competitor = new Competitor();
            competitor.Name = TPlayerName.Instance.output[i].Name;
            competitor.AvatarId = TPlayerName.Instance.output[i].AvatarId;
            result.Add(competitor);
            // Logs each chosen name and avatar ID to the Unity console.
            UnityEngine.Debug.Log("===Name===" + competitor.Name + "====AvatarId==" + competitor.AvatarId.ToString());
        }
        return result;
    }
    /// <summary>
    /// Builds a ranking: the saved competitors in stored order, plus a new player entry inserted at
    /// a slot chosen by the correct-answer ratio. The list is new, but it holds the same Competitor
    /// objects as ListCompetitors, so the point rewrite below also changes those objects without
    /// saving them.
    /// </summary>
    public static List<Competitor> GetRank()
    {
        List<Competitor> result = new List<Competitor>();
        for (int i = 0, max = ListCompetitors.Count; i < max; i++)
        {
            Competitor competitor = ListCompetitors[i];
            result.Add(competitor);
        }
        int competitorCount = result.Count;
        float Percent = 0;
        // With no answers yet the ratio stays 0, and the player falls into the lowest tier.
        if (totalCountOfOptions > 0)
        {
            Percent = (float)totalCountOfCorrectOptions / (float)totalCountOfOptions;
        }
        Competitor player = new Competitor();
        // The player entry is rebuilt on every call with a fixed display name and the current
        // avatar, and is never added to ListCompetitors.
        player.Name = "我";
        player.AvatarId = AvatarId;
        int studyPower = GetProperty((int)PropertyType.学力);
        int businessPower = GetProperty((int)PropertyType.事务力);
        int conversationPower = GetProperty((int)PropertyType.会话力);
        int influencePower = GetProperty((int)PropertyType.影响力);
        int charmPower = GetProperty((int)PropertyType.魅力);
        // The player's Point is the sum of five stored properties read through GetProperty, each
        // counting 0 when absent.
        player.Point = studyPower + businessPower + conversationPower + influencePower + charmPower;
        int index = 0;
        // A ratio of at least 0.99 puts the player first (index 0), and each lower band of 0.1
        // moves the player one place down, to index 9 below 0.2. For example, 15 correct of 20 is
        // 0.75, giving index 3, so three competitors rank above the player.
        if (Percent >= 0.99f)
        {
            result.Insert(0, player);
        }
        else if (Percent >= 0.9f)
        {
            index = 1;
            result.Insert(1, player);
        }
        else if (Percent >= 0.8f)
        {
            index = 2;
            result.Insert(2, player);
        }
        else if (Percent >= 0.7f)
        {
            index = 3;
            result.Insert(3, player);
        }
        else if (Percent >= 0.6f)
        {
            index = 4;
            result.Insert(4, player);
        }
        else if (Percent >= 0.5f)
        {
            // From index 5 down the slot is capped. If there are no more competitors than the tier
            // index, the player goes at competitorCount - 1, just ahead of the last competitor.
            // For example, 7 competitors at a ratio of 0.35 would need index 7, so the player
            // takes index 6 and ranks 7th of 8.
            index = 5;
            if (competitorCount > 5)
            {
                result.Insert(5, player);
            }
            else
            {
                index = competitorCount - 1;
                result.Insert(competitorCount - 1, player);
            }
        }
        else if (Percent >= 0.4f)
        {
            index = 6;
            if (competitorCount > 6)
            {
                result.Insert(6, player);
            }
            else
            {
                index = competitorCount - 1;
                result.Insert(competitorCount - 1, player);
            }
        }
        else if (Percent >= 0.3f)
        {
            index = 7;
            if (competitorCount > 7)
            {
                result.Insert(7, player);
            }
            else
            {
                index = competitorCount - 1;
                result.Insert(competitorCount - 1, player);
            }
        }
        else if (Percent >= 0.2f)
        {
            index = 8;
            if (competitorCount > 8)
            {
                result.Insert(8, player);
            }
            else
            {
                index = competitorCount - 1;
                result.Insert(competitorCount - 1, player);
            }
        }
        else
        {
            index = 9;
            if (competitorCount > 9)
            {
                result.Insert(9, player);
            }
            else
            {
                index = competitorCount - 1;
                result.Insert(competitorCount - 1, player);
            }
        }

        // Rival points are regenerated only when the answered count differs from the count at the
        // last rescoring, so repeated calls between answers keep the same scores. On the first
        // call of a run with no answers both counts are 0, and existing points are kept.
        if (RankTotalCountOfOptions != totalCountOfOptions)
        {
            for (int i = 0, max = result.Count; i < max; i++)
            {
                if (i != index)
                {
                    if (i < index)
                    {
                        // Each rival above the player scores 3 points per place of distance plus a
                        // random 0 to 2 (3 only at the float's exact upper bound). For example,
                        // with the player at 50 and index 2, index 0 gets 56 to 58 and index 1
                        // gets 53 to 55.
                        result[i].Point = player.Point + (index - i) * 3 + (int)UnityEngine.Random.Range(0f, 3f);
                    }
                    else
                    {
                        // Each rival below loses 3 points per place plus the same random 0 to 2,
                        // clamped at 0. With the player at 50 and index 2, index 3 gets 45 to 47.
                        result[i].Point = player.Point - (i - index) * 3 - (int)UnityEngine.Random.Range(0f, 3f);
                        if (result[i].Point < 0)
                        {
                            result[i].Point = 0;
                        }
                    }
                }
            }
            // Remembers the count, so the scores stay fixed until another answer changes
            // TotalCountOfOptions.
            RankTotalCountOfOptions = totalCountOfOptions;
        }

        return result;
    }
    /// <summary>
    /// 升级
    /// </summary>
    public static void LevelUp(int nextLevel, bool isGM = false, int eventContentId = 0, int attachIndex = 0)
    {
        // Every assignment goes through a setter, so the new level's starting state is saved step
        // by step. The answer counters and LastRankIndex restart at 0, and the event indices take
        // the given starting values.
        TotalCountOfOptions = 0;
        TotalCountOfCorrectOptions = 0;
        EventContentAttachIndex = attachIndex;
        EventContentIndex = eventContentId;
        LastRankIndex = 0;
        // Draws a fresh set of rivals for the new level, which also reshuffles the shared name
        // table.
        ListCompetitors = GetCompetitors();
        // Money and calendar at promotion form the snapshot that BackToCurrentLevelBegin rolls
        // back to.
        MoneySaved = Money;
        PromotionDate = GameCalendar;
        // The isGM path looks up the job type by nextLevel, sets JobId from it and pays its
        // SalaryTop, so nextLevel must be a key of TJobType's DicCache.
        if (isGM)
        {
            Level = nextLevel + 2;
            JobTypeInfo jobTypeInfo = TJobType.Instance.DicCache[nextLevel];
            JobId = jobTypeInfo.ID;
            Salary = jobTypeInfo.SalaryTop;
            KpiDate = GameCalendar.AddDays(jobTypeInfo.DurationOfCompetition * 7);
        }
        else
        {
            Level = nextLevel;
            // The ordinary path keeps JobId and raises the salary to a truncated random 120 to 150
            // percent of its current value. The multiplication comes before the division, so 5000
            // at 135 gives 6750, and any fraction is dropped.
            int change = (int)UnityEngine.Random.Range(120f, 150f);
            Salary = salary * change / 100;
            JobTypeInfo jobTypeInfo = TJobType.Instance.DicCache[JobId];
            // Both paths set the KPI date the job type's DurationOfCompetition in weeks ahead of
            // the in-game calendar; for example, 10 gives 70 days.
            KpiDate = GameCalendar.AddDays(jobTypeInfo.DurationOfCompetition * 7);
        }
        // Broadcast comes last, so LEVEL_UP listeners see the already saved new level, job and
        // salary.
        SingletonUnity<NotificationManager>.Instance.Broadcast("LEVEL_UP");
    }
    /// <summary>
    /// 返回到本级开始时状态
    /// </summary>
    public static void BackToCurrentLevelBegin()
    {
        // Rolls the level back to its start: clears the answer counters and event indices, and
        // restores Money and GameCalendar from the snapshot LevelUp took. Level, salary,
        // properties and competitors are left unchanged.
        TotalCountOfOptions = 0;
        TotalCountOfCorrectOptions = 0;
        EventContentIndex = 0;
        EventContentAttachIndex = 0;
        Money = MoneySaved;
        GameCalendar = PromotionDate;
    }
    public static void Random_shuffle(int playerLevel)
    {
        // Does an in-place Fisher–Yates shuffle of both event-ID lists for one level. Both
        // dictionaries must hold that level, or the indexer throws KeyNotFoundException. The new
        // order is kept in memory only.
        int n = DicEventContent[playerLevel].Count;
        for (int i = 0; i < n; i++)
        {
            int r = UnityEngine.Random.Range(0, i + 1);
            int temp = DicEventContent[playerLevel][i];
            DicEventContent[playerLevel][i] = DicEventContent[playerLevel][r];
            DicEventContent[playerLevel][r] = temp;
        }
        n = DicEventContentAttach[playerLevel].Count;
        for (int i = 0; i < n; i++)
        {
            int r = UnityEngine.Random.Range(0, i + 1);
            int temp = DicEventContentAttach[playerLevel][i];
            DicEventContentAttach[playerLevel][i] = DicEventContentAttach[playerLevel][r];
            DicEventContentAttach[playerLevel][r] = temp;
        }
    }
    public static void Reset()
    {
        // Starts a new game. The calendar returns to 1 September of the current real year and
        // becomes the start date. Progress, money, salary, power, properties, counters, rivals and
        // offers return to starting values through their setters, so each is saved. Name, avatar,
        // college, job, PromotionDate, KpiDate and LevelProgress are not touched.
        GameData.GameCalendar = new DateTime(DateTime.Now.Year, 9, 1);
        GameData.StartGameDate = GameData.GameCalendar;
        GameData.PureContentOptionProgress = 1;
        GameData.EventContentOptionProgress = 0;
        GameData.EventContentProgress = 1;
        GameData.Money = 0;
        try
        {
            // Assigning through DicProperty saves the empty dictionary, so every property reads as
            // 0 after a reset.
            DicProperty = new Dictionary<int, int>();
        }
        catch
        {
        }
        GameData.Salary = 0;
        GameData.TotalPower = 0;
        GameData.TotalCountOfOptions = 0;
        GameData.TotalCountOfCorrectOptions = 0;
        GameData.EventContentIndex = 0;
        GameData.EventContentAttachIndex = 0;
        // Draws new rivals and saves them through the ListCompetitors setter.
        ListCompetitors = GetCompetitors();
        ListOffers = new List<EventContentOptionInfo>();
        // Level is set last, after the rest of the state has been reset.
        GameData.Level = 1;
    }
    public static int GetProperty(int propertyType)
    {
        // A property type that was never changed reads as 0 rather than throwing.
        if (dicProperty.ContainsKey(propertyType))
        {
            return dicProperty[propertyType];
        }
        return 0;
    }
    private static Dictionary<int, int> dicProperty = new Dictionary<int, int>();
    /// <summary>
    /// Assigning a whole dictionary saves it; PropertyChanged edits the current dictionary in place
    /// and saves it itself.
    /// </summary>
    public static Dictionary<int, int> DicProperty
    {
        get
        {
            return dicProperty;
        }
        set
        {
            dicProperty = value;
            string json = JsonUtility.ToJson(new Serialization<int, int>(dicProperty));
            SaveDataLocal.SaveData_string("GAME_DicProperty", json);
        }
    }
    /// <summary>
    /// Offers are saved as Newtonsoft JSON. AddOffer and ClearDeadOffer save after changing the
    /// list; any other in-place edit needs the setter.
    /// </summary>
    private static List<EventContentOptionInfo> listOffers = new List<EventContentOptionInfo>();
    /// <summary>
    /// 当前offer列表
    /// </summary>
    public static List<EventContentOptionInfo> ListOffers
    {
        get
        {
            return listOffers;
        }
        set
        {
            listOffers = value;
            string json = JsonConvert.SerializeObject(listOffers);
            SaveDataLocal.SaveData_string("GAME_listOffers", json);
        }
    }
    public static void AddOffer(EventContentOptionInfo offer)
    {
        // Appends without a duplicate check, then saves the whole list.
        listOffers.Add(offer);
        string json = JsonConvert.SerializeObject(listOffers);
        SaveDataLocal.SaveData_string("GAME_listOffers", json);
    }
    /// <summary>
    /// 行业新闻截止时间过的Offer移除
    /// </summary>
    public static void ClearDeadOffer()
    {
        // Walks from the end, so RemoveAt never shifts an entry that has not been checked yet.
        for (int i = ListOffers.Count - 1; i > -1; i--)
        {
            // Only deadlines strictly before the calendar are dropped, so an offer due at the
            // current in-game moment stays. The comparison uses the full DateTime, time of day
            // included.
            if (ListOffers[i].DeadLine < GameData.GameCalendar)
            {
                ListOffers.RemoveAt(i);
            }
        }
        // Saves the list even when nothing was removed.
        string json = JsonConvert.SerializeObject(listOffers);
        SaveDataLocal.SaveData_string("GAME_listOffers", json);
    }
    /// <summary>
    /// 事件内容表顺序事件ID
    /// </summary>
    private static int eventContentIndex;
    /// <summary>
    /// 事件内容表顺序事件ID
    /// </summary>
    public static int EventContentIndex
    {
        get
        {
            return eventContentIndex;
        }
        set
        {
            eventContentIndex = value;
            SaveDataLocal.SaveData_int("GAME_EventContentIndex", eventContentIndex);
        }
    }
    /// <summary>
    /// LevelUp sets this to its attachIndex argument; Reset and BackToCurrentLevelBegin set it to
    /// 0.
    /// </summary>
    private static int eventContentAttachIndex;
    public static int EventContentAttachIndex
    {
        get
        {
            return eventContentAttachIndex;
        }
        set
        {
            eventContentAttachIndex = value;
            SaveDataLocal.SaveData_int("GAME_EventContentAttachIndex", eventContentAttachIndex);
        }
    }
    /// <summary>
    /// 年龄
    /// </summary>
    private static int playerAge;
    /// <summary>
    /// 年龄
    /// </summary>
    public static int PlayerAge
    {
        get
        {
            return playerAge;
        }
        set
        {
            playerAge = value;
            SaveDataLocal.SaveData_int("GAME_playerAge", playerAge);
        }
    }
    /// <summary>
    /// 已发生的事件
    /// </summary>
    private static List<int> listEvent = new List<int>();
    /// <summary>
    /// 已发生的事件
    /// </summary>
    public static List<int> ListEvent
    {
        get
        {
            return listEvent;
        }
        set
        {
            listEvent = value;
            // Only assignment saves; adding to ListEvent in place is not written to storage.
            string json = JsonConvert.SerializeObject(listEvent);
            SaveDataLocal.SaveData_string("GAME_listEvent", json);
        }
    }
    /// <summary>
    /// 顺序
    /// </summary>
    private static List<int> listEventStatus = new List<int>();
    public static List<int> ListEventStatus
    {
        get
        {
            return listEventStatus;
        }
        set
        {
            listEventStatus = value;
            string json = JsonConvert.SerializeObject(listEventStatus);
            SaveDataLocal.SaveData_string("GAME_listEventStatus", json);
        }
    }
    /// <summary>
    /// 已完成事件
    /// </summary>
    private static Dictionary<int, int> dicEvents = new Dictionary<int, int>();
    public static Dictionary<int, int> DicEvents
    {
        get
        {
            return dicEvents;
        }
        set
        {
            dicEvents = value;
            // Saved with Newtonsoft JSON, which handles the int-keyed dictionary that JsonUtility
            // cannot.
            string json = JsonConvert.SerializeObject(dicEvents);
            SaveDataLocal.SaveData_string("GAME_DicEvents", json);
        }
    }
    /// <summary>
    /// 总势力资本
    /// </summary>
    private static int totalPower;
    public static int TotalPower
    {
        get
        {
            return totalPower;
        }
        set
        {
            totalPower = value;
            SaveDataLocal.SaveData_int("GAME_TotalPower", totalPower);
        }
    }
    /// <summary>
    /// 晋升竞赛时长
    /// </summary>
    private static int durationOfCompetition;
    public static int DurationOfCompetition
    {
        get
        {
            return durationOfCompetition;
        }
        set
        {
            durationOfCompetition = value;
            SaveDataLocal.SaveData_int("GAME_DurationOfCompetition", durationOfCompetition);
        }
    }
    /// <summary>
    /// 级别
    /// </summary>
    private static int level;
    public static int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
            SaveDataLocal.SaveData_int("GAME_Level", level);
        }
    }
    /// <summary>
    /// 头像Id
    /// </summary>
    private static int avatarId;
    /// <summary>
    /// 头像Id
    /// </summary>
    public static int AvatarId
    {
        get
        {
            return avatarId;
        }
        set
        {
            avatarId = value;
            SaveDataLocal.SaveData_int("GAME_Avatar", avatarId);
        }
    }
    /// <summary>
    /// 公司Id
    /// </summary>
    private static int companyId;
    public static int CompanyId
    {
        get
        {
            return companyId;
        }
        set
        {
            companyId = value;
            SaveDataLocal.SaveData_int("GAME_CompanyId", companyId);
        }
    }
    /// <summary>
    /// 职位Id
    /// </summary>
    private static int jobId;
    /// <summary>
    /// 职位Id
    /// </summary>
    public static int JobId
    {
        get
        {
            return jobId;
        }
        set
        {
            jobId = value;
            SaveDataLocal.SaveData_int("GAME_JobId", jobId);
        }
    }
    /// <summary>
    /// 工资
    /// </summary>
    private static int salary;
    /// <summary>
    /// 工资
    /// </summary>
    public static int Salary
    {
        get
        {
            return salary;
        }
        set
        {
            salary = value;
            SaveDataLocal.SaveData_int("GAME_Salary", salary);
        }
    }
    /// <summary>
    /// 现金
    /// </summary>
    private static int money;
    /// <summary>
    /// 现金
    /// </summary>
    public static int Money
    {
        get
        {
            return money;
        }
        set
        {
            money = value;
            SaveDataLocal.SaveData_int("GAME_Money", money);
        }
    }
    /// <summary>
    /// 玩家操作统计
    /// </summary>
    public static Dictionary<PlayerOperationType, int> DicPlayerOperation = new Dictionary<PlayerOperationType, int>();
    /// <summary>
    /// 添加玩家操作
    /// </summary>
    /// <param name="ot"></param>
    public static void AddOperation(PlayerOperationType ot)
    {
        // Counts are kept in memory only; none of the operation, resume or interview collections
        // below is saved or loaded.
        if (DicPlayerOperation.ContainsKey(ot))
        {
            DicPlayerOperation[ot] += 1;
        }
        else
        {
            DicPlayerOperation[ot] = 1;
        }
    }
    /// <summary>
    /// 进度归零
    /// </summary>
    public static void ClearPlayerOperation()
    {
        // Clears only the operation counts and the sent-resume list; the interview lists and the
        // company dictionaries keep their contents.
        DicPlayerOperation.Clear();
        ListSendResume.Clear();
    }
    /// <summary>
    /// 发送简历的公司Id
    /// </summary>
    public static List<int> ListSendResume = new List<int>();
    /// <summary>
    /// 已经参与一面的公司ID
    /// </summary>
    public static List<int> ListFirstInterview = new List<int>();
    /// <summary>
    /// 已经参与终面的公司Id
    /// </summary>
    public static List<int> ListFinalInterview = new List<int>();
    /// <summary>
    /// 被公司操作的状态统计
    /// </summary>
    public static Dictionary<int, CompanyOperationType> DicCompanyOperation = new Dictionary<int, CompanyOperationType>();
    /// <summary>
    /// 公司操作的结果
    /// </summary>
    public static Dictionary<int, bool> DicCompanyOperationResult = new Dictionary<int, bool>();
    /// <summary>
    /// 玩家名字
    /// </summary>
    private static string playerName;
    /// <summary>
    /// 职场上学习工作的时间
    /// </summary>
    private static DateTime startCareerDate;
    /// <summary>
    /// 游戏内时钟，计算时间的时候用这个变量
    /// </summary>
    private static DateTime gameCalendar;

    /// <summary>
    /// 游戏开始时间
    /// </summary>
    private static DateTime startGameDate;
    
    /// <summary>
    /// 角色出生日期
    /// </summary>
    private static DateTime playerBorn;
    private static int jobPosition;
    private static int levelProgress;
    private static int pureContentOptionProgress;
    private static int eventContentProgress;
    private static int eventContentOptionProgress;
    private static int nextInteractiveProgress;
    private static int collegeId;
    private static int specialityId;
    /// <summary>
    /// 玩家名字
    /// </summary>
    public static string PlayerName
    {
        get
        {
            return playerName;
        }
        set
        {
            playerName = value;
            SaveDataLocal.SaveData_string("GAME_PLAYERNAME", playerName);
        }
    }
    /// <summary>
    /// 职场上学习工作的时间
    /// </summary>
    public static DateTime StartCareerDate
    {
        get
        {
            return startCareerDate;
        }
        set
        {
            startCareerDate = value;
            SaveDataLocal.SaveData_string("GAME_StartCareerDate", startCareerDate.ToString());
        }
    }
    /// <summary>
    /// 游戏内时钟，计算时间的时候用这个变量
    /// </summary>
    public static DateTime GameCalendar
    {
        get
        {
            return gameCalendar;
        }
        set
        {
            gameCalendar = value;
            SaveDataLocal.SaveData_string("GAME_GameCalendar", gameCalendar.ToString());
        }
    }
    /// <summary>
    /// 游戏开始时间
    /// </summary>
    public static DateTime StartGameDate
    {
        get
        {
            return startGameDate;
        }
        set
        {
            startGameDate = value;
            SaveDataLocal.SaveData_string("GAME_startGameDate", startGameDate.ToString());
        }
    }
    /// <summary>
    /// 角色出生日期
    /// </summary>
    public static DateTime PlayerBorn
    {
        get
        {
            return playerBorn;
        }
        set
        {
            playerBorn = value;
            SaveDataLocal.SaveData_string("GAME_PlayerBorn", playerBorn.ToString());
        }
    }
    public static int JobPosition
    {
        get
        {
            return jobPosition;
        }
        set
        {
            jobPosition = value;
            SaveDataLocal.SaveData_int("GAME_JobPosition", jobPosition);
        }
    }
    /// <summary>
    /// start --》经历了5个事件      进度=1
    /// 5       --》经历了10个正文    进度=6
    /// 10     --》经历10个正文选项    进度等于11
    /// 11     --》初始事件       进度等于12
    /// 12     --》经历了1个事件选项   进度等于13
    /// </summary>
    public static int LevelProgress
    {
        get
        {
            return levelProgress;
        }
        set
        {
            levelProgress = value;
            // Setting progress to 1 also resets PureContentOptionProgress to 1 and
            // EventContentOptionProgress to 0, both saved before the progress itself.
            if (levelProgress == 1)
            {
                PureContentOptionProgress = 1;
                EventContentOptionProgress = 0;
            }
            SaveDataLocal.SaveData_int("GAME_LEVELPROGRESS", levelProgress);
        }
    }
    public static int PureContentOptionProgress
    {
        get
        {
            return pureContentOptionProgress;
        }
        set
        {
            pureContentOptionProgress = value;
            SaveDataLocal.SaveData_int("GAME_PureContentOptionProgress", pureContentOptionProgress);
        }
    }
    public static int EventContentProgress
    {
        get
        {
            return eventContentProgress;
        }
        set
        {
            eventContentProgress = value;
            SaveDataLocal.SaveData_int("GAME_EventContentProgress", eventContentProgress);
        }
    }
    public static int EventContentOptionProgress
    {
        get
        {
            return eventContentOptionProgress;
        }
        set
        {
            eventContentOptionProgress = value;
            SaveDataLocal.SaveData_int("GAME_EventContentOptionProgress", eventContentOptionProgress);
        }
    }
    public static int NextInteractiveProgress
    {
        get
        {
            return nextInteractiveProgress;
        }
        set
        {
            nextInteractiveProgress = value;
            SaveDataLocal.SaveData_int("GAME_NextInteractiveProgress", nextInteractiveProgress);
        }
    }
    /// <summary>
    /// 学校ID
    /// </summary>
    public static int CollegeId
    {
        get
        {
            return collegeId;
        }
        set
        {
            collegeId = value;
            SaveDataLocal.SaveData_int("GAME_COLLEGEID", collegeId);
        }
    }
    /// <summary>
    /// 哪个专业
    /// </summary>
    public static int SpecialityId
    {
        get
        {
            return specialityId;
        }
        set
        {
            specialityId = value;
            SaveDataLocal.SaveData_int("GAME_SPECIALITYID", specialityId);
        }
    }
    private static bool isSound;
    /// <summary>
    /// 声音开关
    /// </summary>
    public static bool IsSound
    {
        get
        {
            return isSound;
        }
        set
        {
            isSound = value;
            // Stored as 1 or 0 with SaveData_int, matching the integer read in Init.
            SaveDataLocal.SaveData_int("GAME_ISSOUND", IsSound ? 1 : 0);
        }
    }
    private static bool isMusic;
    /// <summary>
    /// 音乐开关
    /// </summary>
    public static bool IsMusic
    {
        get
        {
            return isMusic;
        }
        set
        {
            isMusic = value;
            SaveDataLocal.SaveData_int("GAME_ISMUSIC", isMusic ? 1 : 0);
        }
    }
    private static int curSceneID;//记录用以开局直接场景
    /// <summary>
    /// 当前场景ID
    /// </summary>
    public static int CurSceneID
    {
        get
        {
            return curSceneID;
        }
        set
        {
            curSceneID = value;
            SaveDataLocal.SaveData_int("GAME_curSceneID", curSceneID);
        }
    }

}
