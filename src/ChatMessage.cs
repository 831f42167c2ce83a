/*
 * Fills one chat bubble with the speaker's role name and the line of dialogue.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMessage : MonoBehaviour
{
    public Text who;
    public Text sayWhat;
    public Image head;

    public void ShowMessage(InteractiveContentInfo content)
    {
        who.text = TRole.Instance.GetRoleInfo(content.SpeakerID).Name;
        sayWhat.text = content.Content;
    }
}
