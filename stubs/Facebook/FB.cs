// Stand-in for the Facebook Unity SDK (Facebook.Unity): FB's init and app events, AppEventName
// and AppEventParameterName. Nothing is sent: every call is recorded in FB.Calls, e.g.
// "Facebook.LogAppEvent fb_mobile_rate value= {}", and written as that line to standard error.
// Written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Facebook.Unity
{
	public static class FB
	{
		/// <summary>Every Facebook call of the run, in order (stand-in only).</summary>
		public static readonly List<string> Calls = new List<string>();

		/// <summary>True once Init was called (the stand-in initializes at once).</summary>
		public static bool IsInitialized { get; private set; }

		public static void Init()
		{
			IsInitialized = true;
			Record("Init");
		}

		public static void ActivateApp()
		{
			Record("ActivateApp");
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Record("LogAppEvent " + logEvent + " value=" + (valueToSum.HasValue ? valueToSum.Value.ToString(CultureInfo.InvariantCulture) : string.Empty) + " " + Dump(parameters));
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			Record("LogPurchase " + logPurchase.ToString(CultureInfo.InvariantCulture) + " " + currency + " " + Dump(parameters));
		}

		private static string Dump(Dictionary<string, object> parameters)
		{
			return "{" + (parameters == null ? string.Empty : string.Join(",", parameters.Select(p => p.Key + "=" + p.Value))) + "}";
		}

		private static void Record(string call)
		{
			string line = "Facebook." + call;
			Calls.Add(line);
			Console.Error.WriteLine(line);
		}
	}

	public static class AppEventName
	{
		public const string CompletedRegistration = "fb_mobile_complete_registration";
		public const string CompletedTutorial = "fb_mobile_tutorial_completion";
		public const string InitiatedCheckout = "fb_mobile_initiated_checkout";
		public const string Rate = "fb_mobile_rate";
		public const string SpentCredits = "fb_mobile_spent_credits";
		public const string ViewedContent = "fb_mobile_content_view";
	}

	public static class AppEventParameterName
	{
		public const string ContentID = "fb_content_id";
		public const string ContentType = "fb_content_type";
		public const string RegistrationMethod = "fb_registration_method";
	}
}
