// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): SFSArray, a real typed ordered list.
// Each element keeps the type it was added with; a Get of another type throws
// InvalidCastException. Written from its callers.
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Data
{
	public class SFSArray : ISFSArray
	{
		private readonly List<object> _data = new List<object>();

		public static SFSArray NewInstance()
		{
			return new SFSArray();
		}

		public int Size()
		{
			return _data.Count;
		}

		public string GetDump()
		{
			return "[" + string.Join(", ", _data.Select(SFSValue.Dump)) + "]";
		}

		public override string ToString()
		{
			return GetDump();
		}

		#region Add

		public void AddBool(bool val) { _data.Add(val); }
		public void AddByte(byte val) { _data.Add(val); }
		public void AddShort(short val) { _data.Add(val); }
		public void AddInt(int val) { _data.Add(val); }
		public void AddLong(long val) { _data.Add(val); }
		public void AddFloat(float val) { _data.Add(val); }
		public void AddDouble(double val) { _data.Add(val); }
		public void AddUtfString(string val) { _data.Add(val); }
		public void AddSFSObject(ISFSObject val) { _data.Add(val); }
		public void AddSFSArray(ISFSArray val) { _data.Add(val); }

		#endregion

		#region Get

		public bool GetBool(int index) { return (bool)_data[index]; }
		public byte GetByte(int index) { return (byte)_data[index]; }
		public short GetShort(int index) { return (short)_data[index]; }
		public int GetInt(int index) { return (int)_data[index]; }
		public long GetLong(int index) { return (long)_data[index]; }
		public float GetFloat(int index) { return (float)_data[index]; }
		public double GetDouble(int index) { return (double)_data[index]; }
		public string GetUtfString(int index) { return (string)_data[index]; }
		public ISFSObject GetSFSObject(int index) { return (ISFSObject)_data[index]; }
		public ISFSArray GetSFSArray(int index) { return (ISFSArray)_data[index]; }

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
