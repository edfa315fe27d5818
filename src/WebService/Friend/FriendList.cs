using System.Collections.Generic;

namespace Com.Obdalio.WebService.Friend
{
	/// <summary>
	/// The data of the friend list answer: the player's friends and the number of friend requests
	/// waiting for his answer.
	/// </summary>
	public class FriendList
	{
		public List<FriendInfo> Friends { get; set; }
		public int RequestsCount { get; set; }
	}
}
