using System;
using Sfs2X.Entities.Data;
using Com.Obdalio.Utils.Timer;

namespace Com.Obdalio.Smartfox.Arena
{
	/// <summary>
	/// Every second of matchmaking; the timer's CurrentRepeat is the seconds spent finding.
	/// </summary>
	public class ArenaFindMatchTimerUpdateArgs : EventArgs
	{
		public ArenaFindMatchTimerUpdateArgs(TimerManager.Timer timer)
		{
			Timer = timer;
		}

		public TimerManager.Timer Timer { get; private set; }
	}

	/// <summary>
	/// A match was found: its group, to answer with, and the milliseconds left to accept.
	/// </summary>
	public class MatchReadyArgs : EventArgs
	{
		public MatchReadyArgs(ISFSObject param)
		{
			GroupId = param.GetInt(ArenaKey.GroupId);
			Time = param.GetInt(ArenaKey.Time);
		}

		public int GroupId { get; private set; }
		public int Time { get; private set; }
	}

	public class MatchAcceptedArgs : EventArgs
	{
		public MatchAcceptedArgs(ISFSObject param)
		{
			Message = new MatchAcceptedMessage();
			Message.Streak = param.GetInt(ArenaKey.Streak);
			Message.PrizeNext = param.GetInt(ArenaKey.PrizeNext);
		}

		public MatchAcceptedMessage Message { get; private set; }

		public class MatchAcceptedMessage
		{
			public int Streak;
			public int PrizeNext;
		}
	}

	/// <summary>
	/// The match could not start; IsContinue tells whether the player is back to finding.
	/// </summary>
	public class CannotStartGameArgs : EventArgs
	{
		public CannotStartGameArgs(bool isContinue)
		{
			IsContinue = isContinue;
		}

		public bool IsContinue { get; private set; }
	}

	public class ArenaEliminatedArgs : EventArgs
	{
		public ArenaEliminatedArgs(ISFSObject param)
		{
			Message = new EliminatedMessage();
			Message.ArenaId = param.GetInt(ArenaKey.ArenaId);
		}

		public EliminatedMessage Message { get; private set; }

		public class EliminatedMessage
		{
			public int ArenaId;
		}
	}

	public class StatusCheckArgs : EventArgs
	{
		public StatusCheckArgs(ISFSObject param)
		{
			Message = new StatusCheckMessage();
			Message.IsFindingMatch = param.GetBool(ArenaKey.IsFindingMatch);
		}

		public StatusCheckMessage Message { get; private set; }

		public class StatusCheckMessage
		{
			public bool IsFindingMatch;
		}
	}

	public class ArenaStartedArgs : EventArgs
	{
	}

	public class ArenaClosedArgs : EventArgs
	{
	}

	public class ArenaEndedArgs : EventArgs
	{
	}
}
