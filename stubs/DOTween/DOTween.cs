// Stand-in for DOTween (DG.Tweening.DOTween), written from its callers: the running tweens, ticked once
// a frame by the Unity stand-in; a tween whose target was destroyed is dropped (DOTween's safe mode).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> Running = new List<Tween>();

        static DOTween()
        {
            Engine.Ticked += Tick;
            Engine.Resetting += () => Running.Clear();
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Running.Add(tween);
            return tween;
        }

        /// <summary>Kills the running tweens of that target; returns how many.</summary>
        public static int Kill(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in Running)
            {
                if (!t.Killed && t.Target == targetOrId)
                {
                    t.Killed = true;
                    count++;
                }
            }
            return count;
        }

        private static void Tick()
        {
            foreach (Tween t in Running.ToArray())
            {
                if (t.Killed)
                {
                    continue;
                }
                Object target = t.Target as Object;
                if ((object)target != null && target == null)
                {
                    t.Killed = true;
                    continue;
                }
                try
                {
                    t.Advance(Time.deltaTime);
                }
                catch (System.Exception e)
                {
                    t.Killed = true;
                    Debug.LogException(e);
                }
            }
            Running.RemoveAll(t => t.Killed);
        }
    }
}
