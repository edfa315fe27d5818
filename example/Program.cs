// The console host: does Unity's part (scenes, prefabs, frames), starts the server stand-ins unless
// run with --offline, loads Intro, then runs one command a line from standard input:
// click NAME, type NAME TEXT, wait SECONDS, screen, quit; and the other side of a run: server stop|start
// (the game server goes and comes back), as NAME ACTION (another player, a seed account, does ACTION).
// The screen goes to standard output, the logs to standard error. The stored token (under
// Application.persistentDataPath) and the servers' accounts are kept beside the program, so a second
// run logs in by itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Sfs2X.Entities.Data;
using Com.Obdalio.Smartfox.Chat;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.WebService;
using Servers;

namespace Example
{
	public static class Program
	{
		/// <summary>The other players' sessions by account name, opened on first use.</summary>
		private static readonly Dictionary<string, PlayerSession> Sessions = new Dictionary<string, PlayerSession>();

		public static void Main(string[] args)
		{
			if (Array.IndexOf(args, "--offline") < 0)
			{
				ServerHost.Start();
			}
			Scenes.Register();
			Host.LoadScene("Intro");
			Host.AdvanceSeconds(1f);

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0)
				{
					continue;
				}
				switch (parts[0])
				{
					case "click":
						Host.Click(parts.Length > 1 ? parts[1] : string.Empty);
						Host.AdvanceSeconds(1f);
						break;
					case "type":
						Host.Type(parts.Length > 1 ? parts[1] : string.Empty, parts.Length > 2 ? parts[2] : string.Empty);
						Host.AdvanceSeconds(1f);
						break;
					case "wait":
						Host.AdvanceSeconds(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f);
						break;
					case "screen":
						Console.Out.Write(Host.DumpScreen());
						Console.Out.WriteLine();
						break;
					case "server":
						// The other players' sessions go with the server (or never logged in while it was down).
						Sessions.Clear();
						if (parts.Length > 1 && parts[1] == "stop")
						{
							ServerHost.StopGameServer();
						}
						else
						{
							ServerHost.StartGameServer();
						}
						Host.AdvanceSeconds(1f);
						break;
					case "as":
						As(parts.Length > 1 ? parts[1] : string.Empty, parts.Length > 2 ? parts[2] : string.Empty);
						Host.AdvanceSeconds(1f);
						break;
					case "quit":
						return;
					default:
						Console.Error.WriteLine("Unknown command: " + line);
						break;
				}
			}
		}

		/// <summary>
		/// The seed account of that name does one action through its own session, with the keys its
		/// client sends: create VARIANT BET [PASSWORD], play VARIANT BET (play now), invite (the example's player to its table),
		/// answer yes|no (the last invitation it got), chat TEXT, out (goes out at its turn), leave; no
		/// action only opens the session.
		/// </summary>
		private static void As(string name, string command)
		{
			PlayerSession session;
			if (!Sessions.TryGetValue(name, out session))
			{
				ServerAccount account = ServerHost.State == null ? null : ServerHost.State.Accounts.Find(a => a.Profile.Name == name);
				if (account == null)
				{
					Console.Error.WriteLine("No account named " + name);
					return;
				}
				session = Sessions[name] = ServerHost.OpenSession(account.Token);
			}
			string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			ISFSObject param = new SFSObject();
			ISFSObject last;
			switch (words.Length > 0 ? words[0] : string.Empty)
			{
				case "":
					break;
				case "create":
				case "play":
					// As RamiTableManager.Create and PlayNow.
					param.PutByte("v", byte.Parse(words[1]));
					param.PutInt("b", int.Parse(words[2]));
					if (words[0] == "play")
					{
						session.Send(TableManager.PREFIX + (short)TableCommand.PlayNow, param);
						break;
					}
					param.PutBool("t", false);
					if (words.Length > 3)
					{
						param.PutUtfString("p", words[3]);
					}
					session.Send(TableManager.PREFIX + (short)TableCommand.CreateTable, param);
					break;
				case "invite":
					// As RamiInvitationManager.SendGameInvitationInGame: its table's variant and stake.
					last = session.Last(TableManager.PREFIX + (short)TableCommand.CreateTable);
					if (last == null)
					{
						Console.Error.WriteLine(name + " has created no table");
						return;
					}
					param.PutInt(InvitationKey.To, WSManager.Instance.Account.Profile.Id);
					param.PutByte(InvitationKey.Variant, last.GetByte("v"));
					param.PutInt(InvitationKey.Bet, last.GetInt("j"));
					session.Send(InvitationManager.PREFIX + (short)InvitationCommand.Invite, param);
					break;
				case "answer":
					last = session.Last(InvitationManager.PREFIX + (short)InvitationCommand.Invite);
					if (last == null)
					{
						Console.Error.WriteLine(name + " has no invitation");
						return;
					}
					param.PutInt(InvitationKey.Id, last.GetInt(InvitationKey.Id));
					param.PutBool(InvitationKey.Accepted, words.Length > 1 && words[1] == "yes");
					session.Send(InvitationManager.PREFIX + (short)InvitationCommand.Answer, param);
					break;
				case "chat":
					param.PutInt(ChatKey.To, WSManager.Instance.Account.Profile.Id);
					param.PutUtfString(ChatKey.Message, string.Join(" ", words, 1, words.Length - 1));
					session.Send(ChatManager.PREFIX + (short)ChatCommand.PrivateMessage, param);
					break;
				case "out":
					// At its turn: draws, lays the hand it was dealt down as one meld (the game server
					// does not judge melds) and discards the card drawn, which ends the round.
					last = session.Last(BaseGameManager.PREFIX + (short)GameCommand.RoundStart);
					if (last == null)
					{
						Console.Error.WriteLine(name + " has been dealt no hand");
						return;
					}
					string action = BaseGameManager.PREFIX + (short)GameCommand.PlayerAction;
					ISFSObject before = session.Last(action);
					param.PutByte("a", (byte)PlayerAction.Draw);
					session.Send(action, param);
					ISFSObject draw = session.Last(action);
					if (draw == before || !draw.ContainsKey("c"))
					{
						Console.Error.WriteLine("It is not " + name + "'s turn");
						return;
					}
					string drawn = draw.GetUtfString("c");
					param = new SFSObject();
					param.PutByte("a", (byte)PlayerAction.Play);
					param.PutUtfString("c", string.Join(",", last.GetUtfStringArray("c")));
					session.Send(action, param);
					param = new SFSObject();
					param.PutByte("a", (byte)PlayerAction.Discard);
					param.PutUtfString("c", drawn);
					session.Send(action, param);
					break;
				case "leave":
					session.Send(TableManager.PREFIX + (short)TableCommand.LeaveTable, param);
					break;
				default:
					Console.Error.WriteLine("Unknown action: " + command);
					break;
			}
		}
	}
}
