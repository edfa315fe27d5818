// Stand-in for the Firebase Unity SDK (Firebase.App): FirebaseApp's dependency check and
// DependencyStatus. The check always answers Available. Every call is recorded in
// Firebase.Analytics.FirebaseAnalytics.Calls. Written from its callers.
using System.Threading.Tasks;
using Firebase.Analytics;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available,
		UnavailableOther
	}

	public class FirebaseApp
	{
		/// <summary>Already complete; a ContinueWith on it still runs on the thread pool, as in the real SDK.</summary>
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			FirebaseAnalytics.Record("CheckAndFixDependenciesAsync");
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}
