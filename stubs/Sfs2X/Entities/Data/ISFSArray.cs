// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): ISFSArray, the typed ordered list
// that requests and responses carry. Written from its callers.
namespace Sfs2X.Entities.Data
{
	public interface ISFSArray
	{
		int Size();
		string GetDump();

		void AddSFSObject(ISFSObject val);

		ISFSObject GetSFSObject(int index);
	}
}
