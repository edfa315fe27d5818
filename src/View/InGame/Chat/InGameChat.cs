using System;
using UnityEngine;

namespace Com.Obdalio.View.InGame.Chat
{
	/// <summary>
	/// The table's chat panel, shown and hidden; the chat itself is no part of this code.
	/// </summary>
	public class InGameChat : BaseView
	{
		public static InGameChat Instance;

		public GameObject Panel;

		/// <summary>
		/// Called after the panel is shown or hidden.
		/// </summary>
		public Action ChangeStateChatHandler;

		public bool Showed {
			get;
			private set;
		}

		private void Awake()
		{
			Instance = this;
			Panel.SetActive(false);
		}

		public void Show(object data)
		{
			SetShowed(true);
		}

		/// <summary>
		/// The panel has no animation; animated is there for the callers that ask for one.
		/// </summary>
		public void Hide(bool animated)
		{
			SetShowed(false);
		}

		private void SetShowed(bool showed)
		{
			Showed = showed;
			Panel.SetActive(showed);
			if (ChangeStateChatHandler != null) {
				ChangeStateChatHandler();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (Instance == this) {
				Instance = null;
			}
		}
	}
}
