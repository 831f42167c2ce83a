/*
 * Fills each game data table singleton from a JSON TextAsset under Resources/Json by passing the
 * raw text to the table's Initialize. Tables load one after another in the listed order, and
 * LoadingScene.Start runs this before GameData.Init.
 */
using UnityEngine;

public class GameTableManager : Singleton<GameTableManager>
{
    /// <summary>
    /// This folder is relative to Resources, and asset paths built from it take no file extension.
    /// </summary>
    public static string JsonDirectory = "Json";

    public void Init()
    {

        // Each GetJson call loads and reads its whole file synchronously on the calling frame.
        TEventContent.Instance.Initialize(GetJson(JsonDirectory + "/EventContent"));
        TInteractiveInterview.Instance.Initialize(GetJson(JsonDirectory + "/InteractiveInterview"));
        TRole.Instance.Initialize(GetJson(JsonDirectory + "/Role"));
        TDailyTittle.Instance.Initialize(GetJson(JsonDirectory + "/DailyTittle"));
        TEventContentOption.Instance.Initialize(GetJson(JsonDirectory + "/EventContentOption"));
        TInteractiveContent.Instance.Initialize(GetJson(JsonDirectory + "/InteractiveContent"));
        TPropertyType.Instance.Initialize(GetJson(JsonDirectory + "/PropertyType"));
        TPopEventCotent.Instance.Initialize(GetJson(JsonDirectory + "/PopEventCotent"));
        TJobType.Instance.Initialize(GetJson(JsonDirectory + "/JobType"));
        TPlayerLevel.Instance.Initialize(GetJson(JsonDirectory + "/PlayerLevel"));
        TGameLevel.Instance.Initialize(GetJson(JsonDirectory + "/GameLevel"));
        TSceneType.Instance.Initialize(GetJson(JsonDirectory + "/SceneType"));
        TPlayerName.Instance.Initialize(GetJson(JsonDirectory + "/PlayerName"));
        TAttachEvents.Instance.Initialize(GetJson(JsonDirectory + "/AttachEvents"));
        TTriggerEventContent.Instance.Initialize(GetJson(JsonDirectory + "/TriggerEventContent"));
        TPureContentOption.Instance.Initialize(GetJson(JsonDirectory + "/PureContentOption"));

        TProfessionalType.Instance.Initialize(GetJson(JsonDirectory + "/ProfessionalType"));

        TCollege.Instance.Initialize(GetJson(JsonDirectory + "/College"));
        TSpeciality.Instance.Initialize(GetJson(JsonDirectory + "/Speciality"));
        TCompany.Instance.Initialize(GetJson(JsonDirectory + "/Company"));
        TAvatar.Instance.Initialize(GetJson(JsonDirectory + "/Avatar"));
    }

    public string GetJson(string name)
    {
       
        // Resources.Load returns null for a missing asset, so reading .text then throws and Init
        // stops there, leaving every table after it uninitialized.
        return Resources.Load<TextAsset>(name).text;
    }
}
