using System;

namespace Com.Obdalio.WebService.News
{
	public class NewsManager
	{
		public int NumOfUnreadNews { get; private set; }

		public event EventHandler PublishNewsHandler;
		public event EventHandler UnpublishNewsHandler;
		public event EventHandler ReadNewsCompleteHandler;
		public event EventHandler LoadNewsCompleteHandler;
	}
}
