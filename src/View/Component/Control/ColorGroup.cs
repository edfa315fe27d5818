using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.Control
{
	/// <summary>
	/// Tints the graphics under it by Color. GenerateColor takes their colours as set now and
	/// applies the tint; ResetColor gives them back those colours.
	/// </summary>
	public class ColorGroup : MonoBehaviour
	{
		public Color Color = Color.white;

		private readonly Dictionary<Graphic, Color> _baseColors = new Dictionary<Graphic, Color>();

		public void ResetColor()
		{
			foreach (KeyValuePair<Graphic, Color> pair in _baseColors)
			{
				if (pair.Key != null)
				{
					pair.Key.color = pair.Value;
				}
			}
			_baseColors.Clear();
		}

		public void GenerateColor()
		{
			_baseColors.Clear();
			foreach (Graphic graphic in GetComponentsInChildren<Graphic>(true))
			{
				Color baseColor = graphic.color;
				_baseColors[graphic] = baseColor;
				graphic.color = new Color(baseColor.r * Color.r, baseColor.g * Color.g, baseColor.b * Color.b, baseColor.a * Color.a);
			}
		}
	}
}
