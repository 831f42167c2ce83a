/*
 * Shows one college or speciality entry in a list and highlights whichever entry of its kind was
 * clicked last. Each item listens to the click notification for its kind. A click broadcasts the
 * item's ID, and every listening item compares that ID with its own to show or hide focusImg. Flag
 * picks both the notification and the ID table, 0 for colleges and 1 for specialities.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CollegeItem : MonoBehaviour
{
    public TMP_Text myName;
    public TMP_Text fullName;
    public int Flag; //院校为0，专业为1
    public int ID; //院校ID
    public GameObject focusImg;

    //设置院校信息
    public void SetCollegeInfo(CollegeInfo info)
    {
        myName.text = info.Name;
        fullName.text = info.FullName;
        Flag = 0;
        ID = info.ID;
        AddListener();
    }


    public void SetSpecialityInfo(SpecialityInfo info)
    {
        // Specialities have no short name, so the first line is blanked and the name goes in the
        // second.
        myName.text = "";
        fullName.text = info.Name;
        Flag = 1;
        ID = info.ID;
        AddListener();
    }

    public void Clicked()
    {
        if (Flag == 0)
        {
            SingletonUnity<NotificationManager>.Instance.Broadcast<int>("COLLEGE_ITEM_CLICKED", ID);
        }
        else
        {
            SingletonUnity<NotificationManager>.Instance.Broadcast<int>("SPECIALITY_ITEM_CLICKED", ID);
        }
    }

    public void DealFocus(int id)
    {
        // Example: after item 3 is clicked, item 3 shows its focus image and items 1 and 2 hide
        // theirs.
        if (id != ID)
        {
            focusImg.SetActive(false);
            return;
        }
        focusImg.SetActive(true);
    }

    private void AddListener()
    {
        if (Flag == 0)
        {
            SingletonUnity<NotificationManager>.Instance.AddListener<int>("COLLEGE_ITEM_CLICKED", DealFocus);
        }
        else
        {
            SingletonUnity<NotificationManager>.Instance.AddListener<int>("SPECIALITY_ITEM_CLICKED", DealFocus);
        }
    }

    private void OnDestroy()
    {
        // Flag chooses which notification to unsubscribe from, so it must still hold the value it
        // had when AddListener ran.
        if (Flag == 0)
        {
            SingletonUnity<NotificationManager>.Instance.RemoveListener<int>("COLLEGE_ITEM_CLICKED", DealFocus);
        }
        else
        {
            SingletonUnity<NotificationManager>.Instance.RemoveListener<int>("SPECIALITY_ITEM_CLICKED", DealFocus);
        }
    }
}
