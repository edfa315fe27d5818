namespace Com.Obdalio.Helper
{
	/// <summary>
	/// Tells a test build (compiled with the TEST symbol), which talks to the test servers.
	/// </summary>
	public static class TestHelper
	{
		public static bool IsTest
		{
			get
			{
#if TEST
				return true;
#else
				return false;
#endif
			}
		}
	}
}
