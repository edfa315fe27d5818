/*
 * Event data for ArenaRemovedHandler, with no fields of its own.
 */
using System;

namespace Com.Obdalio.WebService.Arena
{
	public class ArenaRemovedArgs : EventArgs
	{
	}
}
