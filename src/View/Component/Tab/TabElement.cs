using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.Tab
{
	/// <summary>
	/// The tab itself, with its icon; a click on it raises SelectHandler.
	/// </summary>
	public class TabElement : BaseView, IPointerClickHandler
	{
		public RawImage TabIcon;

		public event EventHandler SelectHandler;

		public void OnPointerClick(PointerEventData eventData)
		{
			OnSelect();
		}

		/// <summary>
		/// Frees what the tab holds.
		/// </summary>
		public virtual void Dispose()
		{
		}

		protected virtual void OnSelect()
		{
			if (SelectHandler != null)
			{
				SelectHandler(this, EventArgs.Empty);
			}
		}
	}
}
