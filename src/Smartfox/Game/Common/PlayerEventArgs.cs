/*
 * Names the seat a player event concerns.
 */
using System;

namespace Com.Obdalio.Smartfox.Game.Common
{
	public class PlayerEventArgs : EventArgs
	{
		public PlayerEventArgs(BasePlayerInfo player)
		{
			Player = player;
		}

		/// <summary>
		/// Already emptied on leave.
		/// </summary>
		public BasePlayerInfo Player {
			get;
			private set;
		}
	}
}
