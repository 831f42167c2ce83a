using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Scene controller for choosing the player's name, college and speciality. The shared global
/// object is set up only once per run, the dropdown contents once per load of the scene.
/// </summary>
public class PickRoleScene2 : MonoBehaviour
{
    public bool isInit = false;

    public GameObject Global_prefab;
    public Dropdown collegeList;
    public Dropdown specialityList;
    public InputField nameInput;
    public GameObject head;
    public Text txtName;

    private void Awake()
    {
        // The global prefab is created only on first load and kept across scenes, so coming back
        // to this scene does not make a second copy.
        if (!GameGlobal.IsLoadGlobal)
        {
            var GlobalObject = GameObject.Instantiate(Global_prefab, transform.position, transform.rotation);
            GameGlobal.IsLoadGlobal = true;
            GameObject.DontDestroyOnLoad(GlobalObject.transform.gameObject);
        }

        // isInit belongs to this scene's instance, so each load fills its own dropdowns;
        // GameManager.Init keeps its own once-per-run guard.
        if (!isInit)
        {
            Init();
            isInit = true;
        }
    }

    public void RadomName()
    {
        // The int Random.Range excludes its max, so i stays below the length.
        int length = TPlayerName.Instance.output.Length;
        int i = UnityEngine.Random.Range(0, length);
        nameInput.text = TPlayerName.Instance.output[i].Name;
    }

    void SaveCollegeData(int id)
    {
        GameData.CollegeId = id;
    }

    void SaveSpecialityData(int id)
    {
        GameData.SpecialityId = id;
    }

    void Init()
    {
        SingletonUnity<GameManager>.Instance.Init();
        //初始化学院和专业
        InitCollege();
        InitSpeciality();
    }

    private void Start()
    {
        SingletonUnity<SoundManager>.Instance.DoPlayBgMusic();
    }

    void InitCollege()
    {
        collegeList.options.Clear();
        for (int i = 0, len = TCollege.Instance.output.Length; i < len; i++)
        {
            Dropdown.OptionData item = new Dropdown.OptionData();
            item.text = TCollege.Instance.output[i].Name;
            collegeList.options.Add(item);
        }
    }

    void InitSpeciality()
    {
        specialityList.options.Clear();
        for (int i = 0, len = TSpeciality.Instance.output.Length; i < len; i++)
        {
            Dropdown.OptionData item = new Dropdown.OptionData();
            item.text = TSpeciality.Instance.output[i].Name;
            specialityList.options.Add(item);
        }
    }

    public void Play()
    {
        GameData.PlayerName = nameInput.text;
        // The dropdown index is mapped back to the table ID, so the dropdown order must match the
        // order of TCollege.output.
        GameData.CollegeId = TCollege.Instance.output[collegeList.value].ID;
        GameData.SpecialityId = TSpeciality.Instance.output[specialityList.value].ID;
    }
}
