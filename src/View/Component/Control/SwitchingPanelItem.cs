using System;

namespace Com.Obdalio.View.Component.Control
{
	/// <summary>
	/// One panel of a SwitchingPanel: it asks for the next or previous panel through GoNext and
	/// GoBack, and tells when it shows.
	/// </summary>
	public class SwitchingPanelItem : BaseView
	{
		public event EventHandler OnShowHandler;
		public event EventHandler OnGoNextHandler;
		public event EventHandler OnGoBackHandler;

		/// <summary>
		/// Shows the panel; isForce shows it at once (panels show at once here in any case).
		/// </summary>
		public void Show(bool isForce)
		{
			gameObject.SetActive(true);
			OnShow();
		}

		/// <summary>
		/// Hides the panel; isForce hides it at once (panels hide at once here in any case).
		/// </summary>
		public void Hide(bool isForce)
		{
			gameObject.SetActive(false);
		}

		public void GoNext()
		{
			OnGoNext();
		}

		public void GoBack()
		{
			OnGoBack();
		}

		protected virtual void OnShow()
		{
			if (OnShowHandler != null)
			{
				OnShowHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnGoNext()
		{
			if (OnGoNextHandler != null)
			{
				OnGoNextHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnGoBack()
		{
			if (OnGoBackHandler != null)
			{
				OnGoBackHandler(this, EventArgs.Empty);
			}
		}
	}
}
