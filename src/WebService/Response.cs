namespace Com.Obdalio.WebService
{
	/// <summary>
	/// A web service answer: its code and, when Ok, the data of the request's own type.
	/// </summary>
	public class Response
	{
		public Response(ResponseCode code, object data)
		{
			Code = code;
			Data = data;
		}

		public ResponseCode Code { get; private set; }
		public object Data { get; private set; }
	}

	/// <summary>
	/// The "code" of every web service answer; ConnectionFailed is the client's own, for no answer.
	/// </summary>
	public enum ResponseCode
	{
		ConnectionFailed = -1,
		Ok = 0,
		Unauthorized = 1,
		VersionDropped = 2,
		NotEnoughChip = 3,
		NotFound = 4,
		Error = 5
	}
}
