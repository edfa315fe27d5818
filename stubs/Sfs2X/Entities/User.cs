// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): User / SFSUser, the logged-in user
// of SFSEvent.LOGIN's "user". Written from its callers.
namespace Sfs2X.Entities
{
	public interface User
	{
		int Id { get; }
		string Name { get; }
	}

	public class SFSUser : User
	{
		public SFSUser(int id, string name)
		{
			Id = id;
			Name = name;
		}

		public int Id { get; private set; }
		public string Name { get; private set; }
	}
}
