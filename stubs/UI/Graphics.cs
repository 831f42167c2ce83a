// Stand-in for Unity's UnityEngine.UI graphics: Graphic (color, rectTransform, raycastTarget),
// Text and Image. They hold what the game sets; the player prints them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>
        /// Sizes the image to its sprite's own pixel size. The sprites here are blank placeholders
        /// without a pixel size, so the rectangle keeps the size it has.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }
}
