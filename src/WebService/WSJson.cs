using System.Text.Json;

namespace Com.Obdalio.WebService
{
	/// <summary>
	/// The web service's JSON: camelCase names of the message classes' members. Every answer is
	/// {"code": ResponseCode, "data": the request's message}.
	/// </summary>
	public static class WSJson
	{
		public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
			IncludeFields = true
		};

		public const string Code = "code";
		public const string Data = "data";
	}
}
