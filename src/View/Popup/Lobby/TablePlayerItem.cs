using UnityEngine.UI;
using Com.Obdalio.Smartfox.Table;

namespace Com.Obdalio.View.Popup.Lobby
{
	/// <summary>
	/// One seat of a lobby table: the name of who sits there, empty when free.
	/// </summary>
	public class TablePlayerItem : BaseView
	{
		public Text NameLabel;

		public void Init(Table table, sbyte seat)
		{
			NameLabel.text = table.PlayerNames != null && seat < table.PlayerNames.Length ? table.PlayerNames[seat] : string.Empty;
		}
	}
}
