// Stand-in for the AppsFlyer Unity SDK: AppsFlyer and AFInAppEvents, in the global namespace as
// the SDK has them. Nothing is sent: every call is recorded in AppsFlyer.Calls, e.g.
// "AppsFlyer.trackRichEvent af_login {}", and written as that line to standard error.
// Written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
	/// <summary>Every AppsFlyer call of the run, in order (stand-in only).</summary>
	public static readonly List<string> Calls = new List<string>();

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Record("trackRichEvent " + eventName + " {" + (eventValues == null ? string.Empty : string.Join(",", eventValues.Select(p => p.Key + "=" + p.Value))) + "}");
	}

	public static void setCustomerUserID(string id)
	{
		Record("setCustomerUserID " + id);
	}

	private static void Record(string call)
	{
		string line = "AppsFlyer." + call;
		Calls.Add(line);
		Console.Error.WriteLine(line);
	}
}

public static class AFInAppEvents
{
	public const string COMPLETE_REGISTRATION = "af_complete_registration";
	public const string CONTENT_ID = "af_content_id";
	public const string CONTENT_TYPE = "af_content_type";
	public const string CURRENCY = "af_currency";
	public const string INIT_CHECKOUT = "af_initiated_checkout";
	public const string INVITE = "af_invite";
	public const string LOGIN = "af_login";
	public const string PRICE = "af_price";
	public const string PURCHASE = "af_purchase";
	public const string QUANTITY = "af_quantity";
	public const string RATE = "af_rate";
	public const string REGSITRATION_METHOD = "af_registration_method";
	public const string REVENUE = "af_revenue";
	public const string SPENT_CREDITS = "af_spent_credits";
	public const string TUTORIAL_COMPLETION = "af_tutorial_completion";
}
