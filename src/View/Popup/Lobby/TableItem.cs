using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.View.Component.Control.Scroll;

namespace Com.Obdalio.View.Popup.Lobby
{
	/// <summary>
	/// A row of the lobby: one table and its seats. A click on it asks to join the table.
	/// </summary>
	public class TableItem : BaseView, IEnhancedScrollItem, IPointerClickHandler
	{
		public TablePlayerItem[] Players;
		public Vector2 Size = new Vector2(600, 100);

		public Action<Table> ClickHandler;

		public Table Table {
			get;
			private set;
		}

		public virtual void UpdateData(Table data)
		{
			Table = data;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (ClickHandler != null && Table != null) {
				ClickHandler(Table);
			}
		}

		public Vector2 GetSize()
		{
			return Size;
		}

		public void Dispose()
		{
			ClickHandler = null;
			Destroy(gameObject);
		}
	}
}
