// Stand-in for the game's web service (another people's program): the player's inbox sources,
// friends and challenges, answered from the seed (SeedData.Inbox, Friends, Challenges) on the paths
// of the client's WSPath, with the client's message classes. The bonus is WebService's own. No game
// logic of ours.
using System.Collections.Generic;
using System.Linq;
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Challenge;
using Com.Obdalio.WebService.Friend;
using Com.Obdalio.WebService.Gift;
using Com.Obdalio.WebService.Mail;

namespace Servers
{
	public static class InboxService
	{
		public static void Register(WebService web, ServerState state)
		{
			SeedInbox inbox = state.Seed.Inbox ?? new SeedInbox();
			web.AddAccountPath(WSPath.FriendList, account => new FriendList
			{
				Friends = state.GetFriends(account).Select(friend => new FriendInfo { AccountId = friend.Profile.Id, Name = friend.Profile.Name, Avatar = friend.Profile.Avatar }).ToList(),
				RequestsCount = inbox.FriendRequests
			});
			web.AddAccountPath(WSPath.GiftStatus, account => new GiftStatus { CanAcceptGift = inbox.CanAcceptGift, CanSendGift = inbox.CanSendGift });
			web.AddAccountPath(WSPath.Messages, account => inbox.Messages ?? new List<Mail>());
			web.AddAccountPath(WSPath.UnreadNews, account => inbox.UnreadNews);
			web.AddAccountPath(WSPath.Refund, account => inbox.TotalRefund);
			web.AddAccountPath(WSPath.Challenges, account => state.Seed.Challenges ?? new List<GameChallengeItem>());
			web.AddAccountPath(WSPath.VipStatus, account => account.Profile.IsVip);
		}
	}
}
