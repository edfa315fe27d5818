using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.Control
{
	/// <summary>
	/// A button with labels: a click on it or on its Button raises the Button's ClickHandler and
	/// then its own. It shows disabled together with its Button.
	/// </summary>
	public class LabelButton : Selectable, IPointerClickHandler
	{
		public EnhancedButton Button;
		public Text[] Labels;

		public event EventHandler<EnhancedButton.PointerEventDataEventArgs> ClickHandler;

		public bool IsEnable
		{
			get { return Button.IsEnable; }
			set
			{
				Button.IsEnable = value;
				interactable = value;
			}
		}

		private void Awake()
		{
			Button.ClickHandler += OnClickButtonHandler;
		}

		private void OnDestroy()
		{
			Button.ClickHandler -= OnClickButtonHandler;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			Button.OnPointerClick(eventData);
		}

		private void OnClickButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			OnClick(e);
		}

		protected virtual void OnClick(EnhancedButton.PointerEventDataEventArgs e)
		{
			if (ClickHandler != null)
			{
				ClickHandler(this, e);
			}
		}
	}
}
