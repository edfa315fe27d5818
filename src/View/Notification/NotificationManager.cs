using System.Collections;
using UnityEngine;
using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.View.Notification.GameInvitation;
using Com.Obdalio.View.Popup;
using Com.Obdalio.Data;
using Com.Obdalio.WebService.Account;

namespace Com.Obdalio.View.Notification
{
	/// <summary>
	/// Shows the notifications that come while the player is elsewhere, such as a game invitation.
	/// The invitation notification is made once from its prefab (Resources
	/// "Notifications/GameInvitationNotification") under a root kept across scene loads.
	/// </summary>
	public class NotificationManager
	{
		public static readonly NotificationManager Instance = new NotificationManager();

		private const string GAME_INVITATION_PATH = "Notifications/GameInvitationNotification";
		private const string ROOT_NAME = "Notifications";

		private GameObject _root;
		private GameInvitationNotification _gameInvitation;

		private NotificationManager()
		{
		}

		public bool IsShowingNotification
		{
			get { return _gameInvitation != null && _gameInvitation.gameObject.activeSelf; }
		}

		/// <summary>
		/// Shows the invitation, in place of the one shown (which stays in the inbox).
		/// </summary>
		public void ShowGameInvitation(Invitation invitation)
		{
			GameInvitationNotification notification = GetGameInvitation();
			if (notification != null)
			{
				notification.Show(invitation);
			}
		}

		/// <summary>
		/// Tells the inviter the answer of the player he invited.
		/// </summary>
		public void ShowInvitationAnswer(Profile profile, bool isAccepted)
		{
			string content = GlobalManager.languageManager.Get(isAccepted ? "NOTIFICATION_GAME_INVITATION_ACCEPTED" : "NOTIFICATION_GAME_INVITATION_DENIED");
			Hashtable data = new Hashtable();
			data.Add(MessagePopup.CONTENT, content.Replace("[NAME]", profile.Name));
			GlobalManager.popupManager.ShowPopup(PopupName.MessagePopup, data);
		}

		private GameInvitationNotification GetGameInvitation()
		{
			// The Unity null check also drops a notification destroyed with its world.
			if (_gameInvitation != null)
			{
				return _gameInvitation;
			}
			GameObject prefab = Resources.Load<GameObject>(GAME_INVITATION_PATH);
			if (prefab == null)
			{
				Debug.LogWarning("NotificationManager: " + GAME_INVITATION_PATH + " has no prefab");
				return null;
			}
			if (_root == null)
			{
				_root = new GameObject(ROOT_NAME);
				Object.DontDestroyOnLoad(_root);
			}
			GameObject obj = Object.Instantiate(prefab, _root.transform);
			obj.name = prefab.name;
			_gameInvitation = obj.GetComponent<GameInvitationNotification>();
			_gameInvitation.Init();
			obj.SetActive(false);
			return _gameInvitation;
		}
	}
}
