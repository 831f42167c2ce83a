// Stand-in for DOTween's shortcut extension methods (DG.Tweening) that this project calls: moves,
// scales and rotations of a Transform, fades of an AudioSource and of UI graphics and texts, and
// typing out a Text. Each starts from the value the target has when the tween begins. DOKill stops
// the tweens of a target.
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

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return Make(t, duration, () => from = t.localPosition.y, k =>
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(p.x, Lerp.Of(from, endValue, k), p.z);
            });
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            return Rotate(t, false, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            return Rotate(t, true, endValue, duration);
        }

        /// <summary>Turns through Euler angles the whole way to the given ones (FastBeyond360: a full
        /// turn for 360), the only mode the game uses.</summary>
        static Tweener Rotate(Transform t, bool local, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(t, duration, () => from = local ? t.localEulerAngles : t.eulerAngles, k =>
            {
                Quaternion q = Quaternion.Euler(k == 1f ? endValue : Lerp.Of(from, endValue, k));
                if (local)
                    t.localRotation = q;
                else
                    t.rotation = q;
            });
        }

        /// <summary>Kills the tweens running on the component, without completing them.</summary>
        public static void DOKill(this Component target)
        {
            DOTween.Kill(target);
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
