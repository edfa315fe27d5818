using System.Collections.Generic;
using UnityEngine;

namespace Com.Obdalio.View.Component
{
	/// <summary>
	/// Puts a loading icon on an object while something loads for it; one icon an object.
	/// </summary>
	public static class LoadingIconManager
	{
		private const string NAME = "LoadingIcon";

		private static readonly Dictionary<Transform, GameObject> _icons = new Dictionary<Transform, GameObject>();

		/// <summary>
		/// Adds the icon, at the given scale, as the last child of parent; an icon already there is
		/// kept.
		/// </summary>
		public static void Create(Transform parent, float scale)
		{
			GameObject icon;
			if (_icons.TryGetValue(parent, out icon) && icon != null)
			{
				return;
			}
			icon = new GameObject(NAME);
			icon.transform.SetParent(parent, false);
			icon.transform.localScale = Vector3.one * scale;
			_icons[parent] = icon;
		}

		public static void Dispose(Transform parent)
		{
			GameObject icon;
			if (_icons.TryGetValue(parent, out icon))
			{
				_icons.Remove(parent);
				if (icon != null)
				{
					Object.Destroy(icon);
				}
			}
		}
	}
}
