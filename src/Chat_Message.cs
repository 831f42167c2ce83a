/*
 * Fills a chat bubble for another speaker: the name and the head sprite come from the role table
 * by SpeakerID, and text longer than 15 characters widens the bubble to 600.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Chat_Message : MonoBehaviour
{
    public TMP_Text who;
    public TMP_Text sayWhat;
    public Image head;
    public GameObject chatParent;

    public void ShowMessage(InteractiveContentInfo content)
    {
        // The name is fetched through GetRoleInfo, while the head image name below is read
        // straight from DicCache with the same ID.
        who.text = TRole.Instance.GetRoleInfo(content.SpeakerID).Name;
        sayWhat.text = content.Content;
        string headName = TRole.Instance.DicCache[content.SpeakerID].HeadImgName;

        head.gameObject.GetComponent<Image>().sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui(headName);

        if (content.Content.Length > 15)
        {
            chatParent.GetComponent<LayoutElement>().preferredWidth = 600;
            chatParent.GetComponent<HorizontalLayoutGroup>().padding.right = 0;
        }
    }
}
