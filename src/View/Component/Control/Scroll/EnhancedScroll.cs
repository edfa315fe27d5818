using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.Control.Scroll
{
	/// <summary>
	/// A vertical list of items made and filled by its delegate, one item a data index, as children
	/// of Content. Items are kept and reused, by type, when the data size changes.
	/// ScrollNormalizedPosition is 1 at the top and 0 at the bottom, kept by its ScrollRect.
	/// </summary>
	[RequireComponent(typeof(ScrollRect))]
	public class EnhancedScroll : MonoBehaviour
	{
		public RectTransform Content;

		private IEnhancedScrollDelegate _delegate;
		private readonly List<IEnhancedScrollItem> _items = new List<IEnhancedScrollItem>();
		private readonly List<IEnhancedScrollItem> _pool = new List<IEnhancedScrollItem>();

		public float ScrollNormalizedPosition
		{
			get { return GetComponent<ScrollRect>().verticalNormalizedPosition; }
			set { GetComponent<ScrollRect>().verticalNormalizedPosition = Mathf.Clamp01(value); }
		}

		public void Init(IEnhancedScrollDelegate scrollDelegate)
		{
			_delegate = scrollDelegate;
		}

		/// <summary>
		/// Shows size items: the items shown before go back to the pool, then each data
		/// index gets a pooled item of its type, or a new one from the delegate, filled by the
		/// delegate.
		/// </summary>
		public void SetSizeData(int size)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				ItemObject(_items[i]).SetActive(false);
				_pool.Add(_items[i]);
			}
			_items.Clear();

			for (int i = 0; i < size; i++)
			{
				Type type = _delegate.GetType(this, i);
				IEnhancedScrollItem item = TakeFromPool(type);
				if (item == null)
				{
					item = _delegate.CreateObject(this, type);
					ItemObject(item).transform.SetParent(Content, false);
				}
				GameObject itemObject = ItemObject(item);
				itemObject.transform.SetAsLastSibling();
				itemObject.SetActive(true);
				_items.Add(item);
				_delegate.SetData(this, item, i);
			}
			ScrollNormalizedPosition = 1f;
		}

		/// <summary>
		/// Scrolls so that the item at index is in the middle (an index out of the data goes to
		/// the nearest end); the scroll has no motion here, so both ways are immediate.
		/// </summary>
		public void CenterItem(int index, bool isImmediately = false)
		{
			if (_items.Count <= 1)
			{
				ScrollNormalizedPosition = 1f;
				return;
			}
			float totalHeight = 0f;
			float centerHeight = 0f;
			for (int i = 0; i < _items.Count; i++)
			{
				float height = _delegate.GetSizeItem(this, i).y;
				if (i < index)
				{
					centerHeight += height;
				}
				else if (i == index)
				{
					centerHeight += height / 2f;
				}
				totalHeight += height;
			}
			ScrollNormalizedPosition = totalHeight > 0f ? 1f - centerHeight / totalHeight : 1f;
		}

		/// <summary>
		/// Drops every item, shown or pooled.
		/// </summary>
		public void ClearAll()
		{
			for (int i = 0; i < _items.Count; i++)
			{
				_items[i].Dispose();
			}
			for (int i = 0; i < _pool.Count; i++)
			{
				_pool[i].Dispose();
			}
			_items.Clear();
			_pool.Clear();
			ScrollNormalizedPosition = 1f;
		}

		private IEnhancedScrollItem TakeFromPool(Type type)
		{
			for (int i = 0; i < _pool.Count; i++)
			{
				if (_pool[i].GetType() == type)
				{
					IEnhancedScrollItem item = _pool[i];
					_pool.RemoveAt(i);
					return item;
				}
			}
			return null;
		}

		private static GameObject ItemObject(IEnhancedScrollItem item)
		{
			return ((UnityEngine.Component)item).gameObject;
		}
	}
}
