using System;
using System.Collections.Generic;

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
	}
}
