// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): ByteArray, the byte-array value of
// SFSObject.PutByteArray/GetByteArray. Written from its callers.
namespace Sfs2X.Util
{
	public class ByteArray
	{
		public ByteArray(byte[] bytes)
		{
			Bytes = bytes;
		}

		public byte[] Bytes { get; private set; }
	}
}
