// Stand-in for DOTween (DG.Tweening.Tween, Tweener, TweenCallback), written from its callers:
// a tween moves a real value from where it is when it starts (after its delay) to its end value over
// the simulated clock with DOTween's default ease (OutQuad), ticked by the Unity stand-in's frame loop.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object Target;
        internal float Duration;
        internal float Delay;
        internal float Elapsed;
        internal TweenCallback Completed;
        internal bool Killed;

        private bool _begun;

        /// <summary>Takes the start value, once.</summary>
        internal void Start()
        {
            if (!_begun)
            {
                _begun = true;
                Begin();
            }
        }

        protected abstract void Begin();

        internal abstract void Apply(float progress);

        /// <summary>Moves the tween by dt seconds; true once it has ended.</summary>
        internal bool Advance(float dt)
        {
            Elapsed += dt;
            if (Elapsed < Delay)
            {
                return false;
            }
            Start();
            float t = Duration <= 0f ? 1f : Math.Min(1f, (Elapsed - Delay) / Duration);
            Apply(1f - (1f - t) * (1f - t));
            if (t >= 1f)
            {
                Finish();
                return true;
            }
            return false;
        }

        internal void Finish()
        {
            Killed = true;
            if (Completed != null)
            {
                Completed();
            }
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Func<Action<float>> _begin;
        private Action<float> _apply;

        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            Target = target;
            Duration = duration;
            _begin = begin;
        }

        protected override void Begin()
        {
            _apply = _begin();
        }

        internal override void Apply(float progress)
        {
            _apply(progress);
        }
    }
}
