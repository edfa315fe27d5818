using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Account;

namespace Com.Obdalio.Smartfox.Chat
{
	/// <summary>
	/// Private chat through the game server: the users whose private messages arrived and were not
	/// read yet (forgotten when the player logs out).
	/// </summary>
	public class ChatManager
	{
		public const string PREFIX = "c.";

		public static readonly ChatManager Instance = new ChatManager();

		public List<Profile> WaitingChatUsers = new List<Profile>();

		public event EventHandler<ChatUserEventArgs> WaitingChatUsersChangeHandler;

		public ChatManager()
		{
			SmartfoxManager.Instance.AddResponseHandler(PREFIX, OnServerResponse);
			WSManager.Instance.LogOutHandler += OnLogOutHandler;
		}

		private void OnLogOutHandler(object sender, EventArgs e)
		{
			if (WaitingChatUsers.Count > 0)
			{
				WaitingChatUsers.Clear();
				OnWaitingChatUsersChange(new ChatUserEventArgs());
			}
		}

		private void OnServerResponse(string command, ISFSObject param)
		{
			if (command == ((short)ChatCommand.PrivateMessage).ToString())
			{
				Profile sender = Profile.Parse(param.GetSFSObject(ChatKey.From));
				if (!WaitingChatUsers.Exists(user => user.Id == sender.Id))
				{
					WaitingChatUsers.Add(sender);
					OnWaitingChatUsersChange(new ChatUserEventArgs());
				}
			}
		}

		protected virtual void OnWaitingChatUsersChange(ChatUserEventArgs e)
		{
			if (WaitingChatUsersChangeHandler != null)
			{
				WaitingChatUsersChangeHandler(this, e);
			}
		}

		public class ChatUserEventArgs : EventArgs
		{
		}
	}

	/// <summary>
	/// Command ids of the chat, sent as ChatManager.PREFIX + id.
	/// </summary>
	public enum ChatCommand : short
	{
		/// <summary>
		/// Both ways: client sends "to" (int account id) and "m" (text); the receiver gets "from"
		/// (the sender's profile object) and "m".
		/// </summary>
		PrivateMessage = 0
	}

	public static class ChatKey
	{
		public const string To = "to";
		public const string From = "from";
		public const string Message = "m";
	}
}
