using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View
{
	/// <summary>
	/// A countdown shown in whole seconds. (In Com.Obdalio.View, not View.InGame.Component: a namespace of
	/// that name would hide Component.Control.EnhancedButton from the in-game views.)
	/// </summary>
	public class Clock : MonoBehaviour
	{
		public Text TimeLabel;

		private float _remaining;
		private bool _running;

		public void StartTime(int second, int millisecond)
		{
			_remaining = second + millisecond / 1000f;
			_running = _remaining > 0;
			ShowTime();
		}

		/// <summary>
		/// Stops the countdown; clear empties its label.
		/// </summary>
		public void StopTime(bool clear = true)
		{
			_running = false;
			if (clear) {
				TimeLabel.text = string.Empty;
			}
		}

		private void Update()
		{
			if (!_running) {
				return;
			}
			_remaining -= Time.deltaTime;
			if (_remaining <= 0) {
				_remaining = 0;
				_running = false;
			}
			ShowTime();
		}

		private void ShowTime()
		{
			TimeLabel.text = Mathf.CeilToInt(_remaining).ToString();
		}
	}
}
