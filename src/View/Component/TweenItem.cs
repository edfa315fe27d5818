using System;
using DG.Tweening;

namespace Com.Obdalio.View.Component
{
	/// <summary>
	/// A tween built by TweenView: set its delay and completion, then Start it.
	/// </summary>
	public class TweenItem
	{
		private readonly Func<Tween> _create;
		private float _delay;
		private Action<TweenItem> _onComplete;

		internal TweenItem(Func<Tween> create)
		{
			_create = create;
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
