// Stand-in for DOTween's shortcut extension methods (DG.Tweening) that this project calls: moves,
// scales and rotations of a Transform, fades of an AudioSource and of UI graphics and texts, and
// typing out a Text. Each starts from the value the target has when the tween begins.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make(UnityEngine.Object target, float duration, Action begin, Action<float> set)
        {
            return DOTween.Run(new Tweener(target, duration, begin, set));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(t, duration, () => from = t.localScale, k => t.localScale = Lerp.Of(from, endValue, k));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(t, duration, () => from = t.position, k => t.position = Lerp.Of(from, endValue, k));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            float from = 0f;
            return Make(t, duration, () => from = t.position.y, k =>
            {
                Vector3 p = t.position;
                t.position = new Vector3(p.x, Lerp.Of(from, endValue, k), p.z);
            });
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            float from = 0f;
            return Make(t, duration, () => from = t.localPosition.x, k =>
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(Lerp.Of(from, endValue, k), p.y, p.z);
            });
        }

        /// <summary>With snapping the value moves in whole units.</summary>
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return Make(t, duration, () => from = t.localPosition.y, k =>
            {
                Vector3 p = t.localPosition;
                float y = Lerp.Of(from, endValue, k);
                t.localPosition = new Vector3(p.x, snapping ? (float)Math.Round(y) : y, p.z);
            });
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, true, endValue, duration, mode);
        }

        /// <summary>Turns through Euler angles: FastBeyond360 goes the whole way to the given angles
        /// (a full turn for 360), Fast takes the shorter way round on each axis.</summary>
        static Tweener Rotate(Transform t, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = Vector3.zero, to = endValue;
            Action begin = () =>
            {
                from = local ? t.localEulerAngles : t.eulerAngles;
                if (mode == RotateMode.Fast)
                    to = from + new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
            };
            return Make(t, duration, begin, k =>
            {
                Quaternion q = Quaternion.Euler(k == 1f ? endValue : Lerp.Of(from, to, k));
                if (local)
                    t.localRotation = q;
                else
                    t.rotation = q;
            });
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
                delta -= 360f;
            else if (delta < -180f)
                delta += 360f;
            return delta;
        }

        /// <summary>Tweens the volume.</summary>
        public static Tweener DOFade(this AudioSource a, float endValue, float duration)
        {
            float from = 0f;
            return Make(a, duration, () => from = a.volume, k => a.volume = Lerp.Of(from, endValue, k));
        }

        /// <summary>Tweens the alpha of an Image's or Text's color.</summary>
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            float from = 0f;
            return Make(g, duration, () => from = g.color.a, k =>
            {
                Color c = g.color;
                g.color = new Color(c.r, c.g, c.b, Lerp.Of(from, endValue, k));
            });
        }

        /// <summary>Types the text out: the first part of it in proportion to the time passed.</summary>
        public static Tweener DOText(this Text text, string endValue, float duration)
        {
            string end = endValue ?? "";
            return Make(text, duration, null, k =>
            {
                int n = k >= 1f ? end.Length : (int)Math.Round(end.Length * Math.Max(0f, k));
                text.text = end.Substring(0, n);
            });
        }
    }
}
