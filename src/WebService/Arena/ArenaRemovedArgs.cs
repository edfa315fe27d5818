using System;

namespace Com.Obdalio.WebService.Arena
{
	public class ArenaRemovedArgs : EventArgs
	{
		public ArenaRemovedArgs(int arenaId)
		{
			ArenaId = arenaId;
		}

		public int ArenaId { get; private set; }
	}
}
