using System;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.News
{
	/// <summary>
	/// Keeps the number of unread news from the last good answer and raises events when that number
	/// moves.
	/// </summary>
	public class NewsManager
	{
		public int NumOfUnreadNews { get; private set; }

		/// <summary>
		/// More news to read than before: news were published.
		/// </summary>
		public event EventHandler PublishNewsHandler;
		/// <summary>
		/// Fewer news to read than before: news were taken back.
		/// </summary>
		public event EventHandler UnpublishNewsHandler;
		public event EventHandler ReadNewsCompleteHandler;
		public event EventHandler LoadNewsCompleteHandler;

		public void LoadNews()
		{
			// A failed answer keeps the count and raises nothing, LoadNewsComplete included.
			WSManager.Instance.Send<int>(WSPath.UnreadNews, new RequestData(), response =>
			{
				if (response.Code != ResponseCode.Ok)
				{
					return;
				}
				int old = NumOfUnreadNews;
				NumOfUnreadNews = (int)response.Data;
				// Only a change raises Publish or Unpublish, and always before LoadNewsComplete; 3
				// after 3 raises neither.
				if (NumOfUnreadNews > old)
				{
					OnPublishNews();
				}
				else if (NumOfUnreadNews < old)
				{
					OnUnpublishNews();
				}
				OnLoadNewsComplete();
			});
		}

		protected virtual void OnPublishNews()
		{
			if (PublishNewsHandler != null)
			{
				PublishNewsHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnUnpublishNews()
		{
			if (UnpublishNewsHandler != null)
			{
				UnpublishNewsHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnLoadNewsComplete()
		{
			if (LoadNewsCompleteHandler != null)
			{
				LoadNewsCompleteHandler(this, EventArgs.Empty);
			}
		}
	}
}
