using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.SelectBox
{
	/// <summary>
	/// Chooses a stake among bets, showing it with the game points paired with it by position; a
	/// click moves to the next bet, from the last back to the first.
	/// </summary>
	public class BetSelectBox : MonoBehaviour, IPointerClickHandler
	{
		public Text BetLabel;
		public Text PointLabel;

		private string[] _bets = new string[0];
		private string[] _points = new string[0];
		private int _index;

		public event EventHandler<IndexChangeEventArgs> IndexChangeHandler;

		/// <summary>
		/// Takes the bets and their points and chooses the first bet, raising IndexChangeHandler.
		/// </summary>
		public void Init(string[] bets, string[] points)
		{
			_bets = bets;
			_points = points;
			SetIndex(0);
		}

		/// <summary>
		/// Drops the bets and points.
		/// </summary>
		public void Dispose()
		{
			_bets = new string[0];
			_points = new string[0];
			_index = 0;
			BetLabel.text = string.Empty;
			PointLabel.text = string.Empty;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (_bets.Length > 0)
			{
				SetIndex((_index + 1) % _bets.Length);
			}
		}

		private void SetIndex(int index)
		{
			if (index >= _bets.Length)
			{
				return;
			}
			_index = index;
			string point = index < _points.Length ? _points[index] : string.Empty;
			BetLabel.text = _bets[index];
			PointLabel.text = string.IsNullOrEmpty(point) ? string.Empty : GlobalManager.languageManager.Get("BET_ITEM_POINT").Replace("[POINT]", point);
			OnIndexChange(_bets[index]);
		}

		protected virtual void OnIndexChange(string bet)
		{
			if (IndexChangeHandler != null)
			{
				IndexChangeHandler(this, new IndexChangeEventArgs(bet));
			}
		}

		public class IndexChangeEventArgs : EventArgs
		{
			public IndexChangeEventArgs(string bet)
			{
				Bet = bet;
			}

			public string Bet { get; private set; }
		}
	}
}
