using System;

namespace Com.Obdalio.Smartfox.Game.Common
{
	/// <summary>
	/// Message is the game's own end message (RamiGameEndMessage for Rami).
	/// </summary>
	public class GameEndEventArgs : EventArgs
	{
		public GameEndEventArgs(object message)
		{
			Message = message;
		}

		public object Message {
			get;
			private set;
		}
	}
}
