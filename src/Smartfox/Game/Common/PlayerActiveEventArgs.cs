/*
 * Event data that OnPlayerActive passes to PlayerActiveHandler subscribers.
 */
using System;

namespace Com.Obdalio.Smartfox.Game.Common
{
	public class PlayerActiveEventArgs : EventArgs
	{
		public PlayerActiveEventArgs(PlayerActiveMessage message)
		{
		}
	}
}
