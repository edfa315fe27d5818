using Xunit;
namespace Rami.Tests
{
	public class InboxScratch
	{
		[Fact]
		public void Dump()
		{
			new InboxTests().InviteButtonOfAnEmptySeatInvitesAFriendWhoDeclines();
			string a = GameWorld.Screen + "\nERR:\n" + string.Join("\n", UnityEngine.Host.Errors);
			new InboxTests().InvitationFromATableShowsAsNotificationAndInInboxAndAcceptingSeatsAtTheTable();
			System.IO.File.WriteAllText("/tmp/inbox_screen.txt", a + "\n=========\n" + GameWorld.Screen + "\nERR:\n" + string.Join("\n", UnityEngine.Host.Errors));
		}
	}
}
