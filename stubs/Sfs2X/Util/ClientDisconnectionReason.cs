// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): the "reason" values of
// SFSEvent.CONNECTION_LOST. Written from its callers.
namespace Sfs2X.Util
{
	public static class ClientDisconnectionReason
	{
		public const string MANUAL = "manual";
		public const string UNKNOWN = "unknown";
	}
}
