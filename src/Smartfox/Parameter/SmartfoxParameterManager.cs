using System;
using System.Collections.Generic;
using System.Globalization;
using Sfs2X.Entities.Data;

namespace Com.Obdalio.Smartfox.Parameter
{
	/// <summary>
	/// The game's parameters, sent by the game server after login and whenever they change: every
	/// key of the response is a parameter name and its value a string.
	/// </summary>
	public class SmartfoxParameterManager
	{
		public const string PREFIX = "p.";

		public static readonly SmartfoxParameterManager Instance = new SmartfoxParameterManager();

		private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public event EventHandler UpdateParameterHandler;

		public SmartfoxParameterManager()
		{
			SmartfoxManager.Instance.AddResponseHandler(PREFIX, OnServerResponse);
		}

		#region Get
		/// <summary>
		/// The parameter's text, empty when the server did not send it.
		/// </summary>
		public string GetValue(string key)
		{
			string value;
			return _values.TryGetValue(key, out value) ? value : string.Empty;
		}

		/// <summary>
		/// The parameter converted to T, default(T) when it is missing.
		/// </summary>
		public T GetValue<T>(string key)
		{
			string value = GetValue(key);
			return value.Length == 0 ? default(T) : Convert<T>(value);
		}

		/// <summary>
		/// The parameter split by the separator; no item when it is missing.
		/// </summary>
		public string[] GetArrayValue(string key, char separator = ',')
		{
			string value = GetValue(key);
			if (value.Length == 0)
			{
				return new string[0];
			}
			string[] items = value.Split(separator);
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = items[i].Trim();
			}
			return items;
		}

		public T[] GetArrayValue<T>(string key, char separator = ',')
		{
			string[] items = GetArrayValue(key, separator);
			T[] values = new T[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				values[i] = Convert<T>(items[i]);
			}
			return values;
		}
		#endregion

		private static T Convert<T>(string value)
		{
			return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}

		private void OnServerResponse(string command, ISFSObject param)
		{
			if (command == ((short)ParameterCommand.Update).ToString())
			{
				foreach (string key in param.GetKeys())
				{
					_values[key] = param.GetUtfString(key);
				}
				OnUpdateParameter();
			}
		}

		protected virtual void OnUpdateParameter()
		{
			if (UpdateParameterHandler != null)
			{
				UpdateParameterHandler(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Command ids of the parameters, sent as SmartfoxParameterManager.PREFIX + id.
	/// </summary>
	public enum ParameterCommand : short
	{
		/// <summary>
		/// Server to client, after login and on change: one UTF string per parameter name.
		/// </summary>
		Update = 0
	}
}
