using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.Control
{
	/// <summary>
	/// A badge with a count, shown only while the count is above zero.
	/// </summary>
	public class MessageCount : MonoBehaviour
	{
		public Text Label;

		private int _numberCount;

		public int NumberCount
		{
			get { return _numberCount; }
			set
			{
				_numberCount = value;
				Label.text = value.ToString();
				Label.gameObject.SetActive(value > 0);
			}
		}
	}
}
