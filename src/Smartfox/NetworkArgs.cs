/*
 * Event data telling whether a network connection is present.
 */
using System;

namespace Com.Obdalio.Smartfox
{
	public class NetworkArgs : EventArgs
	{
		public NetworkArgs(bool hasConnection)
		{
			HasConnection = hasConnection;
		}

		public bool HasConnection { get; private set; }
	}
}
