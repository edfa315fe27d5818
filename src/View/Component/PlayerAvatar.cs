using UnityEngine;
using Com.Obdalio.ServerOffline;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.View.Component.Control;

namespace Com.Obdalio.View.Component
{
	/// <summary>
	/// A player's avatar image, downloaded from the image host by avatar number; offline, the offline
	/// server's texture of that number.
	/// </summary>
	public class PlayerAvatar : BaseView
	{
		public DownloadableImage Image;

		/// <summary>
		/// The account id is not part of the image address; the avatar number is.
		/// </summary>
		public void UpdateData(int accountId, int avatar)
		{
			if (GlobalManager.GameManager.IsOffline)
			{
				Image.RawImage.texture = BaseServerOffline.Instance.GetAvatar(avatar);
				Image.RawImage.color = Color.white;
			}
			else
			{
				Image.DownloadImage("avatar/" + avatar + ".png");
			}
		}

		public void UpdateData(UserInfo info)
		{
			UpdateData(info.AccountId, info.Avatar);
		}

		public void Reset()
		{
			Image.Reset();
		}
	}
}
