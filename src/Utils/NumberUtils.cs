namespace Com.Obdalio.Utils
{
	public static class NumberUtils
	{
		/// <summary>
		/// Puts the numbers given into an array, e.g. ToArray(3) gives { 3 }.
		/// </summary>
		public static int[] ToArray(params int[] numbers)
		{
			return numbers;
		}
	}
}
