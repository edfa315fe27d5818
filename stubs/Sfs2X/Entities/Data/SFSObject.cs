// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): SFSObject, a real typed key/value
// container. Each value keeps the type it was put with; a Get of another type throws
// InvalidCastException, a Get of a missing key gives the type's default (0, false, null), as the
// real library does. Written from its callers.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
	public class SFSObject : ISFSObject
	{
		private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

		#region Keys

		public bool ContainsKey(string key)
		{
			return _data.ContainsKey(key);
		}

		public string[] GetKeys()
		{
			return _data.Keys.ToArray();
		}

		public string GetDump()
		{
			return "{" + string.Join(", ", _data.Select(pair => pair.Key + "=" + SFSValue.Dump(pair.Value))) + "}";
		}

		#endregion

		#region Put

		public void PutBool(string key, bool val) { _data[key] = val; }
		public void PutByte(string key, byte val) { _data[key] = val; }
		public void PutShort(string key, short val) { _data[key] = val; }
		public void PutInt(string key, int val) { _data[key] = val; }
		public void PutUtfString(string key, string val) { _data[key] = val; }
		public void PutByteArray(string key, ByteArray val) { _data[key] = val; }
		public void PutShortArray(string key, short[] val) { _data[key] = val; }
		public void PutIntArray(string key, int[] val) { _data[key] = val; }
		public void PutUtfStringArray(string key, string[] val) { _data[key] = val; }
		public void PutSFSObject(string key, ISFSObject val) { _data[key] = val; }
		public void PutSFSArray(string key, ISFSArray val) { _data[key] = val; }

		#endregion

		#region Get

		public bool GetBool(string key) { return Get<bool>(key); }
		public byte GetByte(string key) { return Get<byte>(key); }
		public short GetShort(string key) { return Get<short>(key); }
		public int GetInt(string key) { return Get<int>(key); }
		public string GetUtfString(string key) { return Get<string>(key); }
		public ByteArray GetByteArray(string key) { return Get<ByteArray>(key); }
		public short[] GetShortArray(string key) { return Get<short[]>(key); }
		public int[] GetIntArray(string key) { return Get<int[]>(key); }
		public string[] GetUtfStringArray(string key) { return Get<string[]>(key); }
		public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }
		public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }

		private T Get<T>(string key)
		{
			object value;
			return _data.TryGetValue(key, out value) ? (T)value : default(T);
		}

		#endregion

		/// <summary>
		/// A deep copy, as a value arrives on the other side of the wire: the in-process seam
		/// hands copies across so that client and server never share one object.
		/// </summary>
		internal SFSObject Copy()
		{
			SFSObject copy = new SFSObject();
			foreach (KeyValuePair<string, object> pair in _data)
			{
				copy._data[pair.Key] = SFSValue.Copy(pair.Value);
			}
			return copy;
		}
	}

	/// <summary>Dump and deep copy of one stored value (shared by SFSObject and SFSArray).</summary>
	internal static class SFSValue
	{
		public static string Dump(object value)
		{
			if (value == null) return "null";
			if (value is string) return "\"" + value + "\"";
			if (value is bool) return (bool)value ? "true" : "false";
			if (value is ISFSObject) return ((ISFSObject)value).GetDump();
			if (value is ISFSArray) return ((ISFSArray)value).GetDump();
			if (value is ByteArray) return "bytes[" + string.Join(",", ((ByteArray)value).Bytes) + "]";
			if (value is System.Array) return "[" + string.Join(",", ((System.Array)value).Cast<object>().Select(Dump)) + "]";
			return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static object Copy(object value)
		{
			if (value is SFSObject) return ((SFSObject)value).Copy();
			if (value is SFSArray) return ((SFSArray)value).Copy();
			if (value is ByteArray) return new ByteArray((byte[])((ByteArray)value).Bytes.Clone());
			if (value is System.Array) return ((System.Array)value).Clone();
			return value;
		}
	}
}
