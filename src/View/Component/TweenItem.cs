using System;
using DG.Tweening;

namespace Com.Obdalio.View.Component
{
	/// <summary>
	/// A tween built by TweenView: set its delay and completion, then Start it. Starting it kills
	/// the tween still running on the same target, so the last one started wins.
	/// </summary>
	public class TweenItem
	{
		private readonly Func<Tween> _create;
		private readonly object _target;
		private float _delay;
		private Action<TweenItem> _onComplete;

		internal TweenItem(Func<Tween> create, object target)
		{
			_create = create;
			_target = target;
		}

		public TweenItem SetDelay(float delay)
		{
			_delay = delay;
			return this;
		}

		public TweenItem SetOnComplete(Action<TweenItem> onComplete)
		{
			_onComplete = onComplete;
			return this;
		}

		public TweenItem Start()
		{
			DOTween.Kill(_target);
			Tween tween = _create();
			tween.SetDelay(_delay);
			tween.OnComplete(() =>
			{
				if (_onComplete != null)
				{
					_onComplete(this);
				}
			});
			return this;
		}
	}
}
