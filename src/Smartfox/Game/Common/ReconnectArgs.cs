using System;
using System.Collections.Generic;

namespace Com.Obdalio.Smartfox.Game.Common
{
	/// <summary>
	/// Back at a running table. TotalPoints is indexed by player id; empty when the server sent none.
	/// </summary>
	public class ReconnectArgs : EventArgs
	{
		public ReconnectArgs(List<short> totalPoints)
		{
			TotalPoints = totalPoints;
		}

		public List<short> TotalPoints {
			get;
			private set;
		}
	}
}
