using System;

namespace Com.Obdalio.View.Component.Tab
{
	/// <summary>
	/// Tabs and their pages, paired by position: choosing a tab (a click on it, or Index) shows its
	/// page and hides the others.
	/// </summary>
	public class TabGroup : BaseView
	{
		public TabElement[] Tabs;
		public TabContent[] Contents;

		private int _index = -1;

		/// <summary>
		/// The tab chosen, -1 for none; setting it, even to the tab chosen, shows that page anew.
		/// </summary>
		public int Index
		{
			get { return _index; }
			set
			{
				_index = value;
				for (int i = 0; i < Contents.Length; i++)
				{
					if (i != value && Contents[i].gameObject.activeSelf)
					{
						Contents[i].Hide();
					}
				}
				if (value >= 0 && value < Contents.Length)
				{
					if (Contents[value].gameObject.activeSelf)
					{
						Contents[value].Hide();
					}
					Contents[value].Show();
				}
			}
		}

		private void Awake()
		{
			for (int i = 0; i < Tabs.Length; i++)
			{
				Tabs[i].SelectHandler += OnSelectTabHandler;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			for (int i = 0; i < Tabs.Length; i++)
			{
				if (Tabs[i] != null)
				{
					Tabs[i].SelectHandler -= OnSelectTabHandler;
				}
			}
		}

		/// <summary>
		/// Hides every page and chooses no tab.
		/// </summary>
		public void Reset()
		{
			for (int i = 0; i < Contents.Length; i++)
			{
				Contents[i].Hide();
			}
			_index = -1;
		}

		private void OnSelectTabHandler(object sender, EventArgs e)
		{
			Index = Array.IndexOf(Tabs, sender as TabElement);
		}
	}
}
