/*
 * Runs the character creation page. It fills the college and speciality dropdowns from their
 * tables in table order and can draw a random name. On Play it copies the entered name and the IDs
 * of the selected rows into GameData, then switches to the main page. Each dropdown value is used
 * as an index into its table's output array, so the option order has to stay the same as the table
 * order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Page_PickRole : BasePage
{
    public Dropdown collegeList;
    public Dropdown specialityList;
    public InputField nameInput;
    public GameObject head;

    public void RadomName()
    {
        // The int Range is exclusive of the table length, so n stays a valid index into the table.
        int n = UnityEngine.Random.Range(0, TPlayerName.Instance.output.Length);
        nameInput.text = TPlayerName.Instance.output[n].Name;
    }

    private void SaveCollegeData(int id)
    {
        GameData.CollegeId = id;
    }

    private void SaveSpecialityData(int id)
    {
        GameData.SpecialityId = id;
    }

    private void Start()
    {
        SingletonUnity<SoundManager>.Instance.DoPlayBgMusic();
        InitCollege();
        InitSpeciality();
    }

    private void InitCollege()
    {
        collegeList.options.Clear();
        for (int n = 0,max =TCollege.Instance.output.Length; n < max; n++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData();
            data.text = TCollege.Instance.output[n].Name;
            collegeList.options.Add(data);
        }
        // The caption is set by hand to the first row, so each table needs at least one entry for
        // output[0] to exist.
        collegeList.captionText.text = TCollege.Instance.output[0].Name;
    }

    private void InitSpeciality()
    {
        specialityList.options.Clear();
        for (int n = 0, max = TSpeciality.Instance.output.Length; n < max; n++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData();
            data.text = TSpeciality.Instance.output[n].Name;
            specialityList.options.Add(data);
        }
        specialityList.captionText.text = TSpeciality.Instance.output[0].Name;
    }

    public void Play()
    {
        // LevelProgress is reset to 1 for the new game before the page switch.
        GameData.LevelProgress = 1;
        GameData.PlayerName = nameInput.text;
        // The dropdown value is the option index, which leads back to the table row because the
        // options were added in output order.
        GameData.CollegeId = TCollege.Instance.output[collegeList.value].ID;
        GameData.SpecialityId = TSpeciality.Instance.output[specialityList.value].ID;
        SingletonUnity<UIManager>.Instance.SwitchPage(PageConfig.PAGE_MAIN);
    }
}
