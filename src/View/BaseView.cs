using System;
using UnityEngine;

namespace Com.Obdalio.View
{
	/// <summary>
	/// Base of every screen part. Init sets the view up once (OnInit, then OnChangeLanguage).
	/// AddEvent and RemoveEvent bracket its subscriptions (OnAddEvent, OnRemoveEvent), each
	/// running once until the other runs; while they are added the view follows language changes
	/// and parameter updates. The view calls these itself (a scene view in Start, a popup through
	/// PopupManager, a part through its owner); a view that nothing set up before it starts sets
	/// itself up then; destroying it removes its events.
	/// </summary>
	public class BaseView : MonoBehaviour
	{
		private bool _isInit;
		private bool _isAddEvent;

		public void Init()
		{
			if (_isInit)
			{
				return;
			}
			_isInit = true;
			OnInit();
			OnChangeLanguage();
		}

		public void AddEvent()
		{
			if (_isAddEvent)
			{
				return;
			}
			_isAddEvent = true;
			GlobalManager.languageManager.ChangeLanguageHandler += OnChangeLanguageHandler;
			GlobalManager.parameterManager.UpdateParameterHandler += OnUpdateParameterHandler;
			OnAddEvent();
		}

		public void RemoveEvent()
		{
			if (!_isAddEvent)
			{
				return;
			}
			_isAddEvent = false;
			GlobalManager.languageManager.ChangeLanguageHandler -= OnChangeLanguageHandler;
			GlobalManager.parameterManager.UpdateParameterHandler -= OnUpdateParameterHandler;
			OnRemoveEvent();
		}

		private void Start()
		{
			Init();
		}

		protected virtual void OnInit()
		{
		}

		protected virtual void OnChangeLanguage()
		{
		}

		protected virtual void OnAddEvent()
		{
		}

		protected virtual void OnRemoveEvent()
		{
		}

		protected virtual void OnUpdateParameter()
		{
		}

		protected virtual void OnDestroy()
		{
			RemoveEvent();
		}

		private void OnChangeLanguageHandler(object sender, EventArgs e)
		{
			OnChangeLanguage();
		}

		private void OnUpdateParameterHandler(object sender, EventArgs e)
		{
			OnUpdateParameter();
		}
	}
}
