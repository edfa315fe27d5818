/*
 * Shows the friend list as a popup. Show rebuilds one button per friend and subscribes the close
 * button through AddEvent. The close button hides the list and drops that subscription; a friend's
 * click does the same, then passes that friend to the action given to Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.WebService.Friend;

namespace Com.Obdalio.View.InGame.InviteFriend
{
	/// <summary>
	/// The in-game list of the player's friends, a copy of BaseFriendButton each (named "Friend" +
	/// account id) under Content; choosing one runs the caller's action with it and closes the list.
	/// Hidden until Show.
	/// </summary>
	public class IngameInviteFriend : BaseView
	{
		public static IngameInviteFriend Instance;

		public RectTransform Content;
		public LabelButton BaseFriendButton;
		public EnhancedButton CloseButton;

		private Action<FriendInfo> _onSelect;
		private readonly List<LabelButton> _buttons = new List<LabelButton>();

		/// <summary>
		/// Hides the template so only its copies show, and hides the list itself until Show.
		/// </summary>
		void Awake()
		{
			Instance = this;
			BaseFriendButton.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}

		public void Show(Action<FriendInfo> onSelect)
		{
			_onSelect = onSelect;
			gameObject.SetActive(true);
			AddEvent();
			// Buttons from the previous Show are destroyed first, so repeated calls never stack
			// copies.
			foreach (LabelButton button in _buttons)
			{
				Destroy(button.gameObject);
			}
			_buttons.Clear();
			foreach (FriendInfo friend in GlobalManager.wsManager.Friend.Friends)
			{
				LabelButton button = Instantiate(BaseFriendButton, Content);
				button.name = "Friend" + friend.AccountId;
				button.Labels[0].text = friend.Name;
				button.gameObject.SetActive(true);
				// The local copy gives each lambda its own friend rather than the loop variable.
				FriendInfo selected = friend;
				button.ClickHandler += (sender, e) => Select(selected);
				_buttons.Add(button);
			}
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			CloseButton.ClickHandler += OnClickCloseButtonHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			CloseButton.ClickHandler -= OnClickCloseButtonHandler;
		}

		private void Select(FriendInfo friend)
		{
			// Hiding before the action lets the action call Show again without being closed right
			// after.
			Hide();
			_onSelect(friend);
		}

		private void Hide()
		{
			RemoveEvent();
			gameObject.SetActive(false);
		}

		private void OnClickCloseButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			Hide();
		}
	}
}
