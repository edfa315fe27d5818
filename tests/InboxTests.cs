/*
 * End-to-end tests for the friend bar's badges, the inbox popup and table invitations. Each test
 * starts a fresh world and logs in as a guest, then opens a server-side session for a seeded
 * account, which sends invitations, chats and answers to the guest. The bar's badges are read from
 * their labels, and a hidden badge reads as 0.
 */
using Com.Obdalio;
using Com.Obdalio.Smartfox.Chat;
using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.WebService;
using Sfs2X.Entities.Data;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rami.Tests
{
	public class InboxTests
	{
		private const string Bar = "Intro/_friendBar/_root/";

		/// <summary>The number a badge shows; 0 when it is hidden.</summary>
		private static int Badge(string name)
		{
			// A missing label counts as a hidden badge; a shown label that is not a number makes
			// int.Parse throw.
			GameObject label = Host.Find(Bar + name + "/Label");
			return label == null ? 0 : int.Parse(label.GetComponent<Text>().text);
		}

		/// <summary>
		/// The extra second after the guest login lets the menu and the bar settle before the other
		/// session starts sending.
		/// </summary>
		private static PlayerSession LoggedIn()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			GameWorld.Wait(1f);
			return ServerHost.OpenSession("seed-token-alice");
		}

		/// <summary>Alice sits at a new table of that variant and invites the guest to it.</summary>
		private static void Invite(PlayerSession alice, RamiGameVariant variant, int bet)
		{
			// The table is created only on the first call for a session, because Last returns null
			// until a CreateTable has been sent; later invitations reuse that table and change
			// only the variant and bet in the invite.
			if (alice.Last(TableManager.PREFIX + (short)TableCommand.CreateTable) == null)
			{
				ISFSObject create = new SFSObject();
				create.PutByte("v", (byte)variant);
				create.PutInt("b", bet);
				create.PutBool("t", false);
				alice.Send(TableManager.PREFIX + (short)TableCommand.CreateTable, create);
			}
			ISFSObject invite = new SFSObject();
			// The invitation is addressed to the logged-in guest's profile id.
			invite.PutInt(InvitationKey.To, WSManager.Instance.Account.Profile.Id);
			invite.PutByte(InvitationKey.Variant, (byte)variant);
			invite.PutInt(InvitationKey.Bet, bet);
			alice.Send(InvitationManager.PREFIX + (short)InvitationCommand.Invite, invite);
			GameWorld.Wait(1f);
		}

		[Fact]
		public void BadgesShowTheSeedDataAndTheInboxCountsAnArrivingInvitation()
		{
			PlayerSession alice = LoggedIn();
			SeedInbox inbox = ServerHost.State.Seed.Inbox;
			// One for a positive refund, one if a gift can be accepted or sent, then one for each
			// friend request, message and unread news item.
			int expected = (inbox.TotalRefund > 0 ? 1 : 0) + (inbox.CanAcceptGift || inbox.CanSendGift ? 1 : 0)
				+ inbox.FriendRequests + inbox.Messages.Count + inbox.UnreadNews;
			Assert.True(expected > 0);
			Assert.Equal(expected, Badge("_inboxCount"));
			Assert.Equal(ServerHost.State.Seed.Challenges.Count, Badge("_dailyChallengeCount"));
			Assert.Equal(0, Badge("_chatCount"));

			// An arriving invitation adds exactly one to the inbox count.
			Invite(alice, RamiGameVariant.TwoPlayer, 100);
			Assert.Equal(expected + 1, Badge("_inboxCount"));

			// A private message to the guest raises the chat badge from 0 to 1.
			ISFSObject message = new SFSObject();
			message.PutInt(ChatKey.To, WSManager.Instance.Account.Profile.Id);
			message.PutUtfString(ChatKey.Message, "salut");
			alice.Send(ChatManager.PREFIX + (short)ChatCommand.PrivateMessage, message);
			GameWorld.Wait(1f);
			Assert.Equal(1, Badge("_chatCount"));
		}

		[Fact]
		public void InboxButtonWithoutConnectionShowsNoConnectionPopupAndQuitLogsOut()
		{
			LoggedIn();
			// With the game server down, the inbox button opens NoConnectionPopup instead of the
			// inbox.
			ServerHost.StopGameServer();
			GameWorld.Wait(1f);

			GameWorld.Click(Bar + "_inboxButton");
			Assert.NotNull(Host.Find("Popups/NoConnectionPopup"));
			Assert.Null(Host.Find("Popups/InboxPopup"));

			ServerHost.StartGameServer();
			// The wait gives the client time to reconnect before quit logs it out and returns to
			// the guest login menu.
			GameWorld.Wait(8f);
			GameWorld.Click(Bar + "_quitButton");
			Assert.False(WSManager.Instance.IsLogin);
			Assert.NotNull(Host.Find("Intro/LoginMenu/GuestLoginButton"));
		}

		[Fact]
		public void WheelTimerIsReArmedFromRemainTime()
		{
			LoggedIn();
			// Remain must exceed 20 so that the wait of remain − 10 is positive and lands before
			// the expiry.
			int remain = WSManager.Instance.Bonus.GetBonus(1).RemainTime;
			Assert.True(remain > 20);
			Assert.Equal(0, Badge("_wheelCount"));

			// Available from now on, but the client asks again only when RemainTime ran out.
			ServerHost.State.Seed.Bonuses.Find(bonus => bonus.ItemId == 1).RemainTime = 0;
			// Ten seconds before expiry the badge is still hidden; twelve more seconds pass the
			// expiry by two, the client asks again, and the badge now shows 1.
			GameWorld.Wait(remain - 10);
			Assert.Equal(0, Badge("_wheelCount"));
			GameWorld.Wait(12f);
			Assert.Equal(1, Badge("_wheelCount"));
		}

		[Fact]
		public void InvitationFromATableShowsAsNotificationAndInInboxAndAcceptingSeatsAtTheTable()
		{
			PlayerSession alice = LoggedIn();
			Invite(alice, RamiGameVariant.TwoPlayer, 500);

			// The notification adds the bet in parentheses, while the inbox item's text leaves it
			// out.
			Assert.Equal("Alice vous invite à une partie à 2 joueurs (500)", GameWorld.Text("GameInvitationNotification/Content"));
			GameWorld.Click("_smallPanels[0]/_openButton");
			Assert.NotNull(Host.Find("_smallPanels[0]/_panel"));
			// Opening the inbox closes the notification's opened panel.
			GameWorld.Click(Bar + "_inboxButton");
			Assert.Null(Host.Find("_smallPanels[0]/_panel"));
			Assert.Equal("Alice vous invite à une partie à 2 joueurs", GameWorld.Text("Popups/InboxPopup/Content/InvitationRequestItem0/Content"));

			// Accepting sends an answer with Accepted true and seats the guest at the table, and
			// the popup, the notification and the invitation list are all cleared.
			GameWorld.Click("InvitationRequestItem0/AcceptButton");
			GameWorld.Wait(2f);

			Assert.True(alice.Last(InvitationManager.PREFIX + (short)InvitationCommand.Answer).GetBool(InvitationKey.Accepted));
			Assert.NotEqual(TableStatus.Undefined, GlobalManager.TableManager.Status);
			Assert.NotNull(Host.Find("RamiGame"));
			Assert.Null(Host.Find("Popups/InboxPopup"));
			Assert.Null(Host.Find("GameInvitationNotification"));
			Assert.Empty(GlobalManager.InvitationManager.Invitations);
		}

		[Fact]
		public void InvitationTextNamesEachVariant()
		{
			PlayerSession alice = LoggedIn();
			// The Any variant names no player count, while the others name 2, 3 or 4.
			RamiGameVariant[] variants = { RamiGameVariant.Any, RamiGameVariant.TwoPlayer, RamiGameVariant.ThreePlayer, RamiGameVariant.FourPlayer };
			string[] texts = { "Alice vous invite à une partie", "Alice vous invite à une partie à 2 joueurs", "Alice vous invite à une partie à 3 joueurs", "Alice vous invite à une partie à 4 joueurs" };
			for (int i = 0; i < variants.Length; i++)
			{
				Invite(alice, variants[i], 100);
				Assert.Equal(texts[i] + " (100)", GameWorld.Text("GameInvitationNotification/Content"));
			}
			GameWorld.Click(Bar + "_inboxButton");
			for (int i = 0; i < variants.Length; i++)
			{
				// The inbox lists the invitations in the order they arrived.
				Assert.Equal(texts[i], GameWorld.Text("InvitationRequestItem" + i + "/Content"));
			}
		}

		[Fact]
		public void InviteButtonOfAnEmptySeatInvitesAFriendWhoDeclines()
		{
			PlayerSession alice = LoggedIn();
			// The guest creates its own table, so the empty seat's InviteButton opens the friend
			// list; the other session's account is picked by its profile id.
			GlobalManager.TableManager.Create(RamiGameVariant.TwoPlayer, 100);
			GameWorld.Wait(2f);

			GameWorld.Click("InviteButton");
			GameWorld.Click("IngameInviteFriend/Content/Friend" + alice.Account.Profile.Id);

			ISFSObject received = alice.Last(InvitationManager.PREFIX + (short)InvitationCommand.Invite);
			Assert.Equal((byte)RamiGameVariant.TwoPlayer, received.GetByte(InvitationKey.Variant));
			Assert.Equal(100, received.GetInt(InvitationKey.Bet));

			// A decline is answered by the invitation's id, and the client shows it in a
			// MessagePopup.
			ISFSObject answer = new SFSObject();
			answer.PutInt(InvitationKey.Id, received.GetInt(InvitationKey.Id));
			answer.PutBool(InvitationKey.Accepted, false);
			alice.Send(InvitationManager.PREFIX + (short)InvitationCommand.Answer, answer);
			GameWorld.Wait(1f);
			Assert.Equal("Alice a refusé votre invitation.", GameWorld.Text("Popups/MessagePopup/Content"));
		}
	}
}
