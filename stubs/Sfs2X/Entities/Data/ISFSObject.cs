// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): ISFSObject, the typed key/value
// container that requests and responses carry. Written from its callers.
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		bool ContainsKey(string key);
		string[] GetKeys();
		string GetDump();

		void PutBool(string key, bool val);
		void PutByte(string key, byte val);
		void PutShort(string key, short val);
		void PutInt(string key, int val);
		void PutUtfString(string key, string val);
		void PutByteArray(string key, ByteArray val);
		void PutShortArray(string key, short[] val);
		void PutIntArray(string key, int[] val);
		void PutUtfStringArray(string key, string[] val);
		void PutSFSObject(string key, ISFSObject val);
		void PutSFSArray(string key, ISFSArray val);

		bool GetBool(string key);
		byte GetByte(string key);
		short GetShort(string key);
		int GetInt(string key);
		string GetUtfString(string key);
		ByteArray GetByteArray(string key);
		short[] GetShortArray(string key);
		int[] GetIntArray(string key);
		string[] GetUtfStringArray(string key);
		ISFSObject GetSFSObject(string key);
		ISFSArray GetSFSArray(string key);
	}
}
