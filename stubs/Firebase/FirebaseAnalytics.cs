// Stand-in for the Firebase Analytics Unity SDK (Firebase.Analytics): FirebaseAnalytics and
// Parameter. Nothing is sent: every call is recorded in FirebaseAnalytics.Calls, e.g.
// "Firebase.LogEvent login {sign_up_method=guest}", and written as that line to standard error.
// Written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public Parameter(string parameterName, string parameterValue)
		{
			Name = parameterName;
			Value = parameterValue;
		}

		public Parameter(string parameterName, long parameterValue)
		{
			Name = parameterName;
			Value = parameterValue.ToString(CultureInfo.InvariantCulture);
		}

		public Parameter(string parameterName, double parameterValue)
		{
			Name = parameterName;
			Value = parameterValue.ToString(CultureInfo.InvariantCulture);
		}

		internal string Name { get; private set; }
		internal string Value { get; private set; }
	}

	public static class FirebaseAnalytics
	{
		public const string EventAppOpen = "app_open";
		public const string EventBeginCheckout = "begin_checkout";
		public const string EventEarnVirtualCurrency = "earn_virtual_currency";
		public const string EventLogin = "login";
		public const string EventSignUp = "sign_up";
		public const string EventSpendVirtualCurrency = "spend_virtual_currency";
		public const string EventTutorialBegin = "tutorial_begin";
		public const string EventTutorialComplete = "tutorial_complete";
		public const string EventViewItemList = "view_item_list";

		public const string ParameterCurrency = "currency";
		public const string ParameterItemCategory = "item_category";
		public const string ParameterItemName = "item_name";
		public const string ParameterSignUpMethod = "sign_up_method";
		public const string ParameterValue = "value";
		public const string ParameterVirtualCurrencyName = "virtual_currency_name";

		/// <summary>Every Firebase call of the run, in order (stand-in only).</summary>
		public static readonly List<string> Calls = new List<string>();

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			Record("LogEvent " + name + " {" + string.Join(",", (parameters ?? new Parameter[0]).Select(p => p.Name + "=" + p.Value)) + "}");
		}

		public static void SetUserId(string userId)
		{
			// Only records the id; Firebase would set it for later events, and clear it when it is
			// null.
			Record("SetUserId " + userId);
		}

		public static void SetUserProperty(string name, string property)
		{
			// Only records the pair; Firebase would set the property, and clear it when property
			// is null.
			Record("SetUserProperty " + name + "=" + property);
		}

		public static void SetCurrentScreen(string screenName, string screenClass)
		{
			Record("SetCurrentScreen " + screenName + " " + screenClass);
		}

		internal static void Record(string call)
		{
			string line = "Firebase." + call;
			Calls.Add(line);
			Console.Error.WriteLine(line);
		}
	}
}
