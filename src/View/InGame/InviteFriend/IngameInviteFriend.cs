using System;
using Com.Obdalio.WebService.Friend;

namespace Com.Obdalio.View.InGame.InviteFriend
{
	/// <summary>
	/// The in-game list of the player's friends; choosing one runs the caller's action with it.
	/// </summary>
	public class IngameInviteFriend : BaseView
	{
		public static IngameInviteFriend Instance;

		private Action<FriendInfo> _onSelect;

		void Awake()
		{
			Instance = this;
		}

		public void Show(Action<FriendInfo> onSelect)
		{
			_onSelect = onSelect;
			gameObject.SetActive(true);
		}
	}
}
