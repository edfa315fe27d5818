using System;
using DG.Tweening;
using UnityEngine;
using Com.Obdalio.View.Component.Control;

namespace Com.Obdalio.View.Intro
{
	/// <summary>
	/// The login page: its one way in is the guest login.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class LoginMenu : BaseView
	{
		public LabelButton GuestLoginButton;

		private CanvasGroup _canvasGroup;

		protected override void OnInit()
		{
			base.OnInit();
			_canvasGroup = GetComponent<CanvasGroup>();
		}

		protected override void OnChangeLanguage()
		{
			base.OnChangeLanguage();
			GuestLoginButton.Labels[0].text = GlobalManager.languageManager.Get("LOGIN_MENU_GUEST_BUTTON");
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			GuestLoginButton.ClickHandler += OnClickGuestLoginHandler;
			GlobalManager.wsManager.FailAuthorizedHandler += OnLoginFailedHandler;
			GlobalManager.wsManager.ConnectionFailedHandler += OnLoginFailedHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			GuestLoginButton.ClickHandler -= OnClickGuestLoginHandler;
			GlobalManager.wsManager.FailAuthorizedHandler -= OnLoginFailedHandler;
			GlobalManager.wsManager.ConnectionFailedHandler -= OnLoginFailedHandler;
		}

		/// <summary>
		/// Called by Intro once every part is set up: the page waits hidden for Show.
		/// </summary>
		public void Initialize()
		{
			AddEvent();
			_canvasGroup.alpha = 0f;
			gameObject.SetActive(false);
		}

		public void Show(float duration, float delay)
		{
			GuestLoginButton.IsEnable = true;
			gameObject.SetActive(true);
			_canvasGroup.DOFade(1f, duration).SetDelay(delay);
		}

		public void Hide(float duration, float delay)
		{
			_canvasGroup.DOFade(0f, duration).SetDelay(delay).OnComplete(() =>
			{
				gameObject.SetActive(false);
			});
		}

		/// <summary>
		/// The button stays disabled while the login runs, so one click sends one login.
		/// </summary>
		private void OnClickGuestLoginHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			GuestLoginButton.IsEnable = false;
			GlobalManager.wsManager.LoginAsGuest();
		}

		private void OnLoginFailedHandler(object sender, EventArgs e)
		{
			GuestLoginButton.IsEnable = true;
		}
	}
}
