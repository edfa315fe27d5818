using System;
using Com.Obdalio.Data;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Config
{
	public class ConfigManager
	{
		/// <summary>
		/// Asks the web service whether this version may play: Ok, VersionDropped, or
		/// ConnectionFailed when the web service does not answer.
		/// </summary>
		public void CheckVersion(Action<ResponseCode> callback)
		{
			RequestData data = new RequestData();
			data.AddField(WSField.Version, Model.Instance.AppVersion);
			data.AddField(WSField.Platform, Model.Instance.GameConfiguration.Platform);
			WSManager.Instance.Send<object>(WSPath.CheckVersion, data, response => callback(response.Code));
		}
	}
}
