using System;
using System.Collections.Generic;
using Com.Obdalio.Helper;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Friend
{
	public class FriendManager
	{
		public List<FriendInfo> Friends = new List<FriendInfo>();

		/// <summary>
		/// Friend requests waiting for the player's answer.
		/// </summary>
		public int RequestsCount { get; private set; }

		public event EventHandler FriendRequestHandler;
		public event EventHandler AddFriendHandler;
		public event EventHandler RemoveFriendHandler;

		/// <summary>
		/// Asks the web service for the friends and the friend requests; AddFriendHandler and
		/// RemoveFriendHandler follow the friends that came and went, FriendRequestHandler a new
		/// number of requests.
		/// </summary>
		public void LoadFriends()
		{
			WSManager.Instance.Send<FriendList>(WSPath.FriendList, new RequestData(), response =>
			{
				if (response.Code != ResponseCode.Ok)
				{
					return;
				}
				FriendList list = (FriendList)response.Data;
				List<FriendInfo> old = Friends;
				bool isAdded = list.Friends.Exists(friend => !old.Exists(item => item.AccountId == friend.AccountId));
				bool isRemoved = old.Exists(item => !list.Friends.Exists(friend => friend.AccountId == item.AccountId));
				bool isRequestChanged = list.RequestsCount != RequestsCount;
				Friends = list.Friends;
				RequestsCount = list.RequestsCount;
				AnalyticsHelper.Instance.UserProperty.NumOfFriends = Friends.Count;
				if (isAdded)
				{
					OnAddFriend();
				}
				if (isRemoved)
				{
					OnRemoveFriend();
				}
				if (isRequestChanged)
				{
					OnFriendRequest();
				}
			});
		}

		protected virtual void OnFriendRequest()
		{
			if (FriendRequestHandler != null)
			{
				FriendRequestHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnAddFriend()
		{
			if (AddFriendHandler != null)
			{
				AddFriendHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnRemoveFriend()
		{
			if (RemoveFriendHandler != null)
			{
				RemoveFriendHandler(this, EventArgs.Empty);
			}
		}
	}
}
