/*
 * Wraps a BasePage with a background and its own canvas: SetTarget links the page and the wrapper
 * both ways and picks a background style, and SetOrder puts the canvas on the ui sorting layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageWrap : MonoBehaviour
{
    [HideInInspector]public BasePage target;
    public Image img_bg;
    public Canvas canvas;

    void Awake()
    {
    }


    public void SetTarget(BasePage t)
    {
        target = t;
        target.root = this;
        // Popups get a 70% opaque black overlay with no sprite, so whatever lies beneath shows
        // through dimmed; full pages get the opaque bg sprite.
        if (t.IsPopup)
        {
            img_bg.color = new Color(0, 0, 0, 0.7f);
            img_bg.sprite = null;
        }
        else
        {
            img_bg.sprite = SingletonUnity<SpriteManager>.Instance.GetSprite_ui("bg");
            img_bg.color = new Color(1, 1, 1, 1);
        }
    }

    public void SetOrder(int order = 0)
    {
        canvas.overrideSorting = true;
        canvas.sortingLayerName = "ui";
        canvas.sortingOrder = order;
    }

    public int GetOrder()
    {
        return canvas.sortingOrder;
    }
}
