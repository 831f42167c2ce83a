/*
 * Shows a narration line, widening its bubble to 900 and removing the right padding once the text
 * passes 25 characters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Chat_Pangbai : MonoBehaviour
{
    public TMP_Text sayWhat;
    public GameObject chatParent;

    public void ShowMessage(string text)
    {
        sayWhat.text = text;

        if (text.Length > 25)
        {
            chatParent.GetComponent<LayoutElement>().preferredWidth = 900;
            chatParent.GetComponent<HorizontalLayoutGroup>().padding.right = 0;
        }
    }
}
