namespace Com.Obdalio.View.Component.Tab
{
	/// <summary>
	/// The page of a tab: shown (set up once, events added) when its tab is chosen, hidden
	/// (events removed) when another is.
	/// </summary>
	public class TabContent : BaseView
	{
		public virtual void Show()
		{
			gameObject.SetActive(true);
			Init();
			AddEvent();
		}

		public virtual void Hide()
		{
			RemoveEvent();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Clears what the page shows.
		/// </summary>
		public virtual void Reset()
		{
		}

		/// <summary>
		/// Frees what the page holds.
		/// </summary>
		public virtual void Dispose()
		{
		}
	}
}
