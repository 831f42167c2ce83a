// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour (the UI components' base), the
// EventSystem (current while enabled), PointerEventData and RaycastAll, which finds the active
// raycast-target graphics under a screen point (the UI is a screen-space overlay, so a world
// position is a screen position).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable()
        {
            current = this;
        }

        void OnDisable()
        {
            if (current == this)
                current = null;
        }

        /// <summary>Adds every active raycast-target graphic whose rectangle holds the pointer, top-most first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var hits = new List<GameObject>();
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                Graphic g = go.GetComponent<Graphic>();
                if (g == null || !g.raycastTarget || !g.isActiveAndEnabled || !(go.transform is RectTransform rt))
                    continue;
                Vector3 s = rt.lossyScale;
                Rect r = rt.rect;
                float x = rt.position.x + r.x * s.x, y = rt.position.y + r.y * s.y;
                Vector2 p = eventData.position;
                if (p.x >= x && p.x <= x + r.width * s.x && p.y >= y && p.y <= y + r.height * s.y)
                    hits.Add(go);
            }
            // Later objects are drawn over earlier ones.
            hits.Reverse();
            raycastResults.AddRange(hits.Select(h => new RaycastResult { gameObject = h }));
        }
    }
}
