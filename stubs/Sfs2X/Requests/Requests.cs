// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): the requests SmartFox.Send takes
// (IRequest, LoginRequest, ExtensionRequest). Written from its callers.
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public interface IRequest
	{
	}

	public class LoginRequest : IRequest
	{
		public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
		{
			UserName = userName;
			Password = password;
			ZoneName = zoneName;
			Parameters = parameters ?? new SFSObject();
		}

		internal string UserName { get; private set; }
		internal string Password { get; private set; }
		internal string ZoneName { get; private set; }
		internal ISFSObject Parameters { get; private set; }
	}

	public class ExtensionRequest : IRequest
	{
		public ExtensionRequest(string extCmd, ISFSObject parameters)
		{
			Command = extCmd;
			Parameters = parameters ?? new SFSObject();
		}

		internal string Command { get; private set; }
		internal ISFSObject Parameters { get; private set; }
	}
}
