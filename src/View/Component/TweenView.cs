using System;
using DG.Tweening;
using UnityEngine;

namespace Com.Obdalio.View.Component
{
	/// <summary>
	/// Builds the view tweens (on DOTween) that a TweenItem starts.
	/// </summary>
	public static class TweenView
	{
		/// <summary>
		/// Moves the target's y to y in duration seconds, in its parent's space when isLocal.
		/// </summary>
		public static TweenItem MoveY(Transform target, float y, float duration, bool isLocal)
		{
			return new TweenItem(() => isLocal ? (Tween)target.DOLocalMoveY(y, duration) : target.DOMoveY(y, duration), target);
		}

		/// <summary>
		/// Moves the target to position in duration seconds, in its parent's space when isLocal;
		/// onComplete, when given, runs at the end.
		/// </summary>
		public static TweenItem Move(this Transform target, Vector3 position, float duration, bool isLocal, Action<TweenItem> onComplete)
		{
			TweenItem item = new TweenItem(() => isLocal ? (Tween)target.DOLocalMove(position, duration) : target.DOMove(position, duration), target);
			return item.SetOnComplete(onComplete);
		}

		/// <summary>
		/// Fades out, in duration seconds, the CanvasGroup of the target or else the first one
		/// under it.
		/// </summary>
		public static TweenItem FadeOut(Transform target, float duration)
		{
			return new TweenItem(() => target.GetComponentInChildren<CanvasGroup>(true).DOFade(0f, duration), target);
		}
	}
}
