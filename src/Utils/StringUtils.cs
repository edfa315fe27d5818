using System.Security.Cryptography;
using System.Text;

namespace Com.Obdalio.Utils
{
	public static class StringUtils
	{
		/// <summary>
		/// Gives the ordinal of a number in upper case, which is also its language key: 1 gives
		/// "1ST", 2 "2ND", 3 "3RD", 4 "4TH", 11 "11TH", 22 "22ND".
		/// </summary>
		public static string ToOrdinalNumber(int number)
		{
			int lastTwo = number % 100;
			string suffix;
			if (lastTwo >= 11 && lastTwo <= 13)
			{
				suffix = "TH";
			}
			else
			{
				switch (number % 10)
				{
					case 1: suffix = "ST"; break;
					case 2: suffix = "ND"; break;
					case 3: suffix = "RD"; break;
					default: suffix = "TH"; break;
				}
			}
			return number + suffix;
		}

		/// <summary>
		/// Cuts a text longer than length and ends it with suffix; with cutAtSpace the cut goes back
		/// to the last space inside the limit, when there is one. For example ("Jean-Pierre", 6)
		/// gives "Jean-P...".
		/// </summary>
		public static string CutDownTextByLength(string text, int length, string suffix = "...", bool cutAtSpace = false)
		{
			if (string.IsNullOrEmpty(text) || text.Length <= length)
			{
				return text;
			}
			string cut = text.Substring(0, length);
			if (cutAtSpace)
			{
				int space = cut.LastIndexOf(' ');
				if (space > 0)
				{
					cut = cut.Substring(0, space);
				}
			}
			return cut + suffix;
		}

		/// <summary>
		/// The MD5 hash of the text's UTF-8 bytes as 32 lower-case hex digits.
		/// </summary>
		public static string ToMD5(this string text)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
			StringBuilder builder = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				builder.Append(b.ToString("x2"));
			}
			return builder.ToString();
		}
	}
}
