// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): SFSArray, a real ordered list; the game
// adds and gets only SFSObjects. Written from its callers.
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Data
{
	public class SFSArray : ISFSArray
	{
		private readonly List<object> _data = new List<object>();

		public int Size()
		{
			return _data.Count;
		}

		public string GetDump()
		{
			return "[" + string.Join(", ", _data.Select(SFSValue.Dump)) + "]";
		}

		#region Add

		public void AddSFSObject(ISFSObject val) { _data.Add(val); }

		#endregion

		#region Get

		public ISFSObject GetSFSObject(int index) { return (ISFSObject)_data[index]; }

		#endregion

		internal SFSArray Copy()
		{
			SFSArray copy = new SFSArray();
			foreach (object value in _data)
			{
				copy._data.Add(SFSValue.Copy(value));
			}
			return copy;
		}
	}
}
