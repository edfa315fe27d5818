using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Com.Obdalio.Utils
{
	public static class ArrayUtils
	{
		/// <summary>
		/// Reads a byte array of the message as signed bytes (the server sends player ids and
		/// actions that way).
		/// </summary>
		public static sbyte[] GetSByteArray(ISFSObject data, string key)
		{
			byte[] bytes = data.GetByteArray(key).Bytes;
			sbyte[] result = new sbyte[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
			{
				result[i] = unchecked((sbyte)bytes[i]);
			}
			return result;
		}

		/// <summary>
		/// Sorts keys in ascending order and moves items along with them; equal keys keep their
		/// order. For example keys {30, 10, 20} with items {0, 1, 2} become {10, 20, 30} and {1, 2, 0}.
		/// </summary>
		public static void SortWithKey<TKey, TItem>(TKey[] keys, TItem[] items) where TKey : IComparable<TKey>
		{
			int length = Math.Min(keys.Length, items.Length);
			for (int i = 1; i < length; i++)
			{
				TKey key = keys[i];
				TItem item = items[i];
				int j = i - 1;
				while (j >= 0 && keys[j].CompareTo(key) > 0)
				{
					keys[j + 1] = keys[j];
					items[j + 1] = items[j];
					j--;
				}
				keys[j + 1] = key;
				items[j + 1] = item;
			}
		}

		/// <summary>
		/// Gives a copy of the list, so that callers cannot change the list it was taken from.
		/// </summary>
		public static List<T> ReadOnly<T>(this List<T> list)
		{
			return new List<T>(list);
		}
	}
}
