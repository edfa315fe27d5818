// Stand-in for DOTween (ShortcutExtensions and the UI module's shortcuts), written from their callers:
// each starts a tween of a real value of its target.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float start = target.alpha;
                return p => target.alpha = start + (endValue - start) * p;
            }));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = start + (endValue - start) * p;
                    target.color = c;
                };
            }));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                // Unlike DOTween, which tweens only y and takes x and z from the current position
                // on each update, this stub fixes x and z at their start values, and so does
                // DOLocalMoveY.
                return p => target.position = new Vector3(start.x, start.y + (endValue - start.y) * p, start.z);
            }));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p => target.localPosition = new Vector3(start.x, start.y + (endValue - start.y) * p, start.z);
            }));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                return p => target.position = start + (endValue - start) * p;
            }));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p => target.localPosition = start + (endValue - start) * p;
            }));
        }
    }
}
