// Stand-in for the Google Mobile Ads Unity SDK (GoogleMobileAds.Api): the call record shared by
// the ad classes, and the frame executor that raises their events on a later frame (the real SDK
// also raises them from a MonoBehaviour, "MobileAdsMainThreadExecuter"). Nothing is ever shown
// or paid: every call and every raised event is recorded in MobileAds.Calls, e.g.
// "GoogleMobileAds.InterstitialAd.LoadAd <id>", and written as that line to standard error.
// Written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		/// <summary>Every ad call and raised ad event of the run, in order (stand-in only).</summary>
		public static readonly List<string> Calls = new List<string>();

		internal static void Record(string call)
		{
			string line = "GoogleMobileAds." + call;
			Calls.Add(line);
			Console.Error.WriteLine(line);
		}
	}

	/// <summary>Runs an action on the next frame, through a coroutine on a kept game object.</summary>
	internal class MobileAdsEventExecutor : MonoBehaviour
	{
		private static MobileAdsEventExecutor _instance;

		public static void NextFrame(Action action)
		{
			if (_instance == null)
			{
				GameObject gameObject = new GameObject("MobileAdsMainThreadExecuter");
				_instance = gameObject.AddComponent<MobileAdsEventExecutor>();
				DontDestroyOnLoad(gameObject);
			}
			_instance.StartCoroutine(Run(action));
		}

		private static IEnumerator Run(Action action)
		{
			yield return null;
			action();
		}
	}
}
