// Stand-in for Unity's UnityEngine.UI layout: ScrollRect, the horizontal and vertical layout
// groups and LayoutElement, which hold their values and move nothing. Also UnityEngine.RectOffset,
// the layout groups' padding.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int right;
    }
}

namespace UnityEngine.UI
{
    /// <summary>Holds its scroll position; no shown text depends on where the content sits.</summary>
    public class ScrollRect : MonoBehaviour
    {
        /// <summary>(0, 0) is the bottom left end of the content, (1, 1) the top right.</summary>
        public Vector2 normalizedPosition = new Vector2(0f, 1f);

        public float verticalNormalizedPosition
        {
            get { return normalizedPosition.y; }
            set { normalizedPosition = new Vector2(normalizedPosition.x, value); }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        /// <summary>The width a layout group gives this object; below 0 means none.</summary>
        public float preferredWidth = -1f;
    }

    /// <summary>Holds its padding; children are not moved, as no shown text depends on their places.</summary>
    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
