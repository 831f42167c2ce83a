/*
 * Fills one text-only list row with an optional icon, the text, and the plain frame unless isFocus
 * is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class List_PureWordsItem : MonoBehaviour
{
    public GameObject Icon;
    public Text Info;
    public GameObject BgImg;
    public void Init(string iconName, string info, bool isFocus = false)
    {
        // An empty iconName leaves the prefab's icon sprite in place.
        if (iconName != "")
        {
            Icon.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(iconName);
        }
        Info.text = info;
        if (!isFocus)
        {
            BgImg.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui("ListFrame01_n");
        }
    }
}
