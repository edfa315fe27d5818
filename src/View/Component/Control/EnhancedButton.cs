using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.Control
{
	/// <summary>
	/// A button raising ClickHandler on a pointer click while IsEnable; a disabled button shows
	/// as not interactable.
	/// </summary>
	[RequireComponent(typeof(Image))]
	public class EnhancedButton : Selectable, IPointerClickHandler
	{
		public event EventHandler<PointerEventDataEventArgs> ClickHandler;

		/// <summary>
		/// The button's own image.
		/// </summary>
		public Image image
		{
			get { return GetComponent<Image>(); }
		}

		public bool IsEnable
		{
			get { return interactable; }
			set { interactable = value; }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && IsEnable)
			{
				OnClick();
			}
		}

		protected virtual void OnClick()
		{
			if (ClickHandler != null)
			{
				ClickHandler(this, new PointerEventDataEventArgs());
			}
		}

		public class PointerEventDataEventArgs : EventArgs
		{
		}
	}
}
