using UnityEngine.UI;

namespace Com.Obdalio.View.Component.Control
{
	/// <summary>
	/// A text input of the project's screens.
	/// </summary>
	public class EnhancedInput : InputField
	{
	}
}
