// Stand-in for Unity's UnityEngine.UI layout: ScrollRect (scroll position as normalized values
// that move the content), the horizontal and vertical layout groups (which line up their active
// children when something changed, as Unity rebuilds a dirty layout) and LayoutElement. Also
// UnityEngine.RectOffset, the layout groups' padding.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }
}

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        Vector2 scrolled = new Vector2(0f, 1f);

        RectTransform View
        {
            get { return viewport != null ? viewport : transform as RectTransform; }
        }

        /// <summary>(0, 0) is the bottom left end of the content, (1, 1) the top right.</summary>
        public Vector2 normalizedPosition
        {
            get { return scrolled; }
            set
            {
                scrolled = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (content == null)
                    return;
                // The part of the content that does not fit the view is what scrolling moves over.
                float hiddenX = Math.Max(0f, content.rect.width - View.rect.width);
                float hiddenY = Math.Max(0f, content.rect.height - View.rect.height);
                content.anchoredPosition = new Vector2(-scrolled.x * hiddenX, (1f - scrolled.y) * hiddenY);
            }
        }

        public float verticalNormalizedPosition
        {
            get { return scrolled.y; }
            set { normalizedPosition = new Vector2(scrolled.x, value); }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        /// <summary>The width a layout group gives this object; below 0 means none.</summary>
        public float preferredWidth = -1f;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
        [NonSerialized]
        string laidOut;

        protected abstract bool Vertical { get; }

        static Vector2 SizeOf(RectTransform child)
        {
            Vector2 size = child.sizeDelta;
            LayoutElement e = child.GetComponent<LayoutElement>();
            if (e != null && e.enabled)
                size = new Vector2(e.preferredWidth >= 0 ? e.preferredWidth : size.x, size.y);
            return size;
        }

        void OnEnable()
        {
            laidOut = null;
        }

        void Update()
        {
            List<RectTransform> children = transform.Cast<Transform>().OfType<RectTransform>()
                .Where(c => c.gameObject.activeSelf).ToList();
            string state = string.Join(";", children.Select(c => c.GetHashCode() + ":" + SizeOf(c)))
                + "|" + padding.left + "," + padding.right + "," + padding.top + "," + padding.bottom + "," + spacing;
            if (state != laidOut)
            {
                laidOut = state;
                Arrange(children);
            }
        }

        /// <summary>Puts the children one after another from the top left corner, inside the padding.</summary>
        void Arrange(List<RectTransform> children)
        {
            Rect own = ((RectTransform)transform).rect;
            float left = own.x + padding.left;
            float top = own.y + own.height - padding.top;
            float offset = 0f;
            foreach (RectTransform child in children)
            {
                Vector2 size = SizeOf(child);
                child.sizeDelta = size;
                if (Vertical)
                {
                    child.anchoredPosition = new Vector2(left + size.x * child.pivot.x, top - offset - size.y * (1f - child.pivot.y));
                    offset += size.y + spacing;
                }
                else
                {
                    child.anchoredPosition = new Vector2(left + offset + size.x * child.pivot.x, top - size.y * (1f - child.pivot.y));
                    offset += size.x + spacing;
                }
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool Vertical
        {
            get { return false; }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool Vertical
        {
            get { return true; }
        }
    }
}
