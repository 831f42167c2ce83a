/*
 * Relays an animation event as the ANI_STARTCONVERSATION notification, which Page_Chat listens
 * for.
 */
using UnityEngine;

/// <summary>
/// 动画事件触发
/// </summary>
public class AniEventTrigger :MonoBehaviour
{
    public void StartConversation()
    {
        NotificationManager.Instance.Broadcast("ANI_STARTCONVERSATION");
    }
}
