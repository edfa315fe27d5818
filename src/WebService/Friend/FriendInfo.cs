/*
 * One friend of the player, as an item of FriendList.Friends.
 */
namespace Com.Obdalio.WebService.Friend
{
	public class FriendInfo
	{
		public int AccountId { get; set; }
		public string Name { get; set; }
		public int Avatar { get; set; }
	}
}
