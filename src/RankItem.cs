/*
 * One row of a ranking list. Init takes a zero-based index and fills the rank number, name, points
 * and avatar. It shows a medal icon for the top three and hides it for the rest. The player's own
 * row is found by name, gets a highlight background and colored text, and UpdateIndex later
 * refreshes only the medal.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RankItem : MonoBehaviour
{
    //第几名图标 1,2,3
    public GameObject Icon;

    //第几名
    public TMP_Text TextNum;
    public GameObject Avatar;
    public TMP_Text TextName;
    public TMP_Text TextPoint;
    public GameObject bg;

    /// <summary>
    /// The shown rank is index + 1. For example, index 0 shows medal "no1" and "1", and index 4
    /// hides the icon and shows "5".
    /// </summary>
    public void Init(int index, string avatar, string name, int point)
    {
        if (index < 3)
        {
            switch (index)
            {
                case 0:
                    Icon.GetComponent<Image>().sprite =
                        SingletonUnity<SpriteManager>.Instance.GetSprite_ui("no1");
                    break;
                case 1:
                    Icon.GetComponent<Image>().sprite =
                        SingletonUnity<SpriteManager>.Instance.GetSprite_ui("no2");
                    break;
                case 2:
                    Icon.GetComponent<Image>().sprite =
                        SingletonUnity<SpriteManager>.Instance.GetSprite_ui("no3");
                    break;
            }

            Icon.SetActive(true);
        }
        else
        {
            Icon.SetActive(false);
        }

        var rankNumber = index + 1;
        TextNum.text = rankNumber.ToString();
        TextName.text = name;
        TextPoint.text = point.ToString();
        //我的
        if (name == "我" || name == "王蓝莓")
        {
            // Matched by either of two fixed names. The row's sprite is swapped, and number, name
            // and points are rewritten inside TMP rich-text color tags.
            bg.GetComponent<Image>().sprite =
                SingletonUnity<SpriteManager>.Instance.GetSprite_ui("my");
            TextNum.text = "<color=#F8D5A9>" + rankNumber + "</color>";
            TextName.text = "<color=#F8D5A9>" + name + "</color>";
            TextPoint.text = "<color=#F8D5A9>" + point + "</color>";
        }

        // The avatar string is a UI sprite key, set last for every row.
        Avatar.GetComponent<Image>().sprite =
            SingletonUnity<SpriteManager>.Instance.GetSprite_ui(avatar);
    }

    /// <summary>
    /// Changes only the medal icon and its visibility. TextNum keeps the number written by Init, so
    /// a moved row still shows its old rank.
    /// </summary>
    public void UpdateIndex(int index)
    {
        if (index < 3)
        {
            switch (index)
            {
                case 0:
                    Icon.GetComponent<Image>().sprite =
                        SingletonUnity<SpriteManager>.Instance.GetSprite_ui("no1");
                    break;
                case 1:
                    Icon.GetComponent<Image>().sprite =
                        SingletonUnity<SpriteManager>.Instance.GetSprite_ui("no2");
                    break;
                case 2:
                    Icon.GetComponent<Image>().sprite =
                        SingletonUnity<SpriteManager>.Instance.GetSprite_ui("no3");
                    break;
            }

            Icon.SetActive(true);
        }
        else
        {
            Icon.SetActive(false);
        }
    }
}
