using UnityEngine;

namespace Com.Obdalio.Helper
{
	/// <summary>
	/// Opens the totem, the rewarded video offer of the totem popup.
	/// </summary>
	public class TotemHelper
	{
		public static readonly TotemHelper Instance = new TotemHelper();

		public void Show()
		{
			Debug.Log("TotemHelper: no rewarded video provider");
		}
	}
}
