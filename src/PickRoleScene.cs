/*
 * Sets up the college and speciality pickers. On Awake it makes sure the global prefab exists,
 * starts GameManager, and adds one Item_prefab instance per entry in the TCollege and TSpeciality
 * caches under their content nodes. The same prefab serves both lists, told apart by which
 * CollegeItem setter is called. Item clicks arrive as int-id notifications on COLLEGE_ITEM_CLICKED
 * and SPECIALITY_ITEM_CLICKED, and public methods show or hide the two panels.
 */
using UnityEngine;

public class PickRoleScene : MonoBehaviour
{
    public bool isInit = false;
    public GameObject Global_prefab;
    public GameObject CollegeNode;
    public GameObject SpecialityNode;
    public GameObject CollegeContentNode;
    public GameObject SpecialityContentNode;
    public GameObject Item_prefab;
    void Awake()
    {
        if (GameGlobal.IsLoadGlobal == false)
        {
            GameObject GlobalObject = GameObject.Instantiate(Global_prefab, transform.position, transform.rotation);
            GameGlobal.IsLoadGlobal = true;
            DontDestroyOnLoad(GlobalObject.transform.gameObject);
        }
        // isInit belongs to this scene's instance, so every load of the scene builds its college
        // and speciality lists once.
        if (isInit == false)
        {
            Init();
            isInit = true;
        }


        //注册回调
        NotificationManager.Instance.AddListener<int>("COLLEGE_ITEM_CLICKED", SaveCollegeData);

        NotificationManager.Instance.AddListener<int>("SPECIALITY_ITEM_CLICKED", SaveSpecialityData);
    }
    void SaveCollegeData(int id)
    {
     
    }
    void SaveSpecialityData(int id)
    {
       
    }
    public void ShowCollegeNode()
    {
        CollegeNode.SetActive(true);
    }
    public void ShowSpecialityNode()
    {
        SpecialityNode.SetActive(true);
    }
    public void HideCollegeNode()
    {
        CollegeNode.SetActive(false);
    }
    public void HideSpecialityNode()
    {
        SpecialityNode.SetActive(false);
    }
    void Init()
    {

        GameManager.Instance.Init();
        InitCollege();
        InitSpeciality();
    }

    void Start()
    {
        SoundManager.Instance.DoPlayBgMusic();
    }

    void InitCollege()
    {
        // Items appear in the dictionary's enumeration order, and the caches must already be
        // filled when Awake runs.
        foreach (int id in TCollege.Instance.DicCache.Keys)
        {
            GameObject item = Instantiate(Item_prefab, CollegeContentNode.transform);
            item.GetComponent<CollegeItem>().SetCollegeInfo(TCollege.Instance.DicCache[id]);
        }
    }
    void InitSpeciality()
    {
        foreach (int id in TSpeciality.Instance.DicCache.Keys)
        {
            GameObject item = Instantiate(Item_prefab, SpecialityContentNode.transform);
            // Item_prefab needs a CollegeItem component, or GetComponent returns null and the call
            // throws.
            item.GetComponent<CollegeItem>().SetSpecialityInfo(TSpeciality.Instance.DicCache[id]);
        }
    }
    public void LogWhat()
    {
        Debug.Log("====选中了====");
    }

}
