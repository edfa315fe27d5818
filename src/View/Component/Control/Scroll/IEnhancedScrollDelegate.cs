using System;
using UnityEngine;

namespace Com.Obdalio.View.Component.Control.Scroll
{
	/// <summary>
	/// What an EnhancedScroll asks of its owner: the type of item for a data index, a new item of a
	/// type, the filling of an item with the data at an index, and an item's size.
	/// </summary>
	public interface IEnhancedScrollDelegate
	{
		Type GetType(EnhancedScroll scroll, int indexData);

		IEnhancedScrollItem CreateObject(EnhancedScroll scroll, Type type);

		void SetData(EnhancedScroll scroll, IEnhancedScrollItem item, int indexData);

		Vector2 GetSizeItem(EnhancedScroll scroll, int indexData);
	}
}
