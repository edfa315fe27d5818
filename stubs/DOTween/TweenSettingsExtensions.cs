// Stand-in for DOTween (DG.Tweening.TweenSettingsExtensions), written from its callers.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            // Null throws here; DOTween returns it.
            t.Delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.Completed = action;
            return t;
        }
    }
}
