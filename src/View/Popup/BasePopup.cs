using System;
using Com.Obdalio.Data;
using Com.Obdalio.View.Component.Control;

namespace Com.Obdalio.View.Popup
{
	/// <summary>
	/// Base of the popups, which PopupManager creates from their prefab (Resources "Popups/" +
	/// Name), sets up once with Init, and shows and hides: a show adds the popup's events and runs
	/// OnShow, then OnShowComplete once it is in; a hide runs OnHide and removes its events, then
	/// OnHideComplete once it is out.
	/// </summary>
	public abstract class BasePopup : BaseView
	{
		public EnhancedButton CloseButton;

		private bool _isSupportBackButton = true;

		public abstract PopupName Name { get; }

		/// <summary>
		/// What the popup was shown with, e.g. the Hashtable from a popup's BuildData.
		/// </summary>
		public object Data { get; internal set; }

		/// <summary>
		/// Whether the device back button may close the popup.
		/// </summary>
		public bool IsSupportBackButton
		{
			get { return _isSupportBackButton; }
			set { _isSupportBackButton = value; }
		}

		#region Called by PopupManager
		internal void RunShow()
		{
			AddEvent();
			OnShow();
		}

		internal void RunShowComplete()
		{
			OnShowComplete();
		}

		internal void RunHide()
		{
			OnHide();
			RemoveEvent();
		}

		internal void RunHideComplete()
		{
			OnHideComplete();
		}
		#endregion

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			if (CloseButton != null)
			{
				CloseButton.ClickHandler += OnClickCloseButtonHandler;
			}
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			if (CloseButton != null)
			{
				CloseButton.ClickHandler -= OnClickCloseButtonHandler;
			}
		}

		protected virtual void OnShow()
		{
		}

		protected virtual void OnShowComplete()
		{
		}

		protected virtual void OnHide()
		{
		}

		protected virtual void OnHideComplete()
		{
		}

		protected virtual void OnClickCloseButtonHandler(object sender, EventArgs e)
		{
			PopupManager.Instance.HidePopup(this);
		}
	}
}
