using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.SelectBox
{
	/// <summary>
	/// Chooses one of a list of values, showing its label; a click moves to the next value, from
	/// the last back to the first.
	/// </summary>
	public class EnhancedSelectBox : MonoBehaviour, IPointerClickHandler
	{
		public Text Label;

		private object[] _values = new object[0];
		private string[] _labels = new string[0];
		private int _index;

		public event EventHandler<ChangeValueEventArgs> ChangeValueHandler;

		/// <summary>
		/// The value chosen, or null when there are no values.
		/// </summary>
		public object ValueSelect
		{
			get { return _index < _values.Length ? _values[_index] : null; }
		}

		/// <summary>
		/// Takes the values and their labels (same order) and shows the first, without raising
		/// ChangeValueHandler.
		/// </summary>
		public void Init(object[] values, string[] labels)
		{
			_values = values;
			_labels = labels;
			_index = 0;
			UpdateText();
		}

		/// <summary>
		/// Chooses the value at index and raises ChangeValueHandler.
		/// </summary>
		public void SetIndex(int index)
		{
			if (index < 0 || index >= _values.Length)
			{
				return;
			}
			_index = index;
			UpdateText();
			OnChangeValue(_values[_index]);
		}

		/// <summary>
		/// Replaces the labels, in the order of the values, keeping the value chosen.
		/// </summary>
		public void UpdateLabel(string[] labels)
		{
			_labels = labels;
			UpdateText();
		}

		/// <summary>
		/// Drops the values and labels.
		/// </summary>
		public void Dispose()
		{
			_values = new object[0];
			_labels = new string[0];
			_index = 0;
			UpdateText();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (_values.Length > 0)
			{
				SetIndex((_index + 1) % _values.Length);
			}
		}

		private void UpdateText()
		{
			Label.text = _index < _labels.Length ? _labels[_index] : string.Empty;
		}

		protected virtual void OnChangeValue(object value)
		{
			if (ChangeValueHandler != null)
			{
				ChangeValueHandler(this, new ChangeValueEventArgs(value));
			}
		}

		public class ChangeValueEventArgs : EventArgs
		{
			public ChangeValueEventArgs(object value)
			{
				Value = value;
			}

			public object Value { get; private set; }
		}
	}
}
