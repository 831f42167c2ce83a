/*
 * Replay wipes GameData through Reset, switches to Page_CreateCharacter, then records a tracking
 * event.
 */
using UnityEngine.EventSystems;

public class Page_NoOfferGameOver : BasePage
{
    public void Replay()
    {
        GameData.Reset();
        SingletonUnity<UIManager>.Instance.SwitchPage("Page_CreateCharacter");

        GameManager.TrackEvent("PageNoOfferGameOver");
    }
}
