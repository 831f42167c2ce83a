/*
 * Shows the player's own chat line in a bubble, widening the bubble to 600 and dropping its right
 * padding when the text exceeds 15 characters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Chat_Me : MonoBehaviour
{
    public TMP_Text sayWhat;
    public GameObject chatParent;

    public void ShowMessage(InteractiveContentInfo content)
    {
        sayWhat.text = content.Content;

        if (content.Content.Length > 15)
        {
            chatParent.GetComponent<LayoutElement>().preferredWidth = 600;
            chatParent.GetComponent<HorizontalLayoutGroup>().padding.right = 0;
        }
    }
}
