using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.View.Component.Control.Scroll;

namespace Com.Obdalio.View.Popup.Lobby
{
	/// <summary>
	/// The tables of the server that pass the filters (CheckFilter), in a scroll of TableItems. A
	/// click on a table joins it, a private one once its password is typed (PasswordInput, then
	/// JoinButton); the create and play-now buttons open their popups.
	/// </summary>
	public abstract class LobbyPopup : BasePopup, IEnhancedScrollDelegate
	{
		public EnhancedScroll ScrollView;
		public TableItem BaseTableItem;
		public EnhancedButton CreateButton;
		public EnhancedButton PlayNowButton;
		public EnhancedInput PasswordInput;
		public LabelButton JoinButton;
		public GameObject PassError;

		/// <summary>
		/// The filters: -1 lets every table through.
		/// </summary>
		protected int _type = -1;
		protected int _bet = -1;

		private readonly List<Table> _tables = new List<Table>();
		private Table _privateTable;

		protected override void OnChangeLanguage()
		{
			base.OnChangeLanguage();
			JoinButton.Labels[0].text = GlobalManager.languageManager.Get("JOIN");
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			GlobalManager.TableManager.TablesHandler += OnTablesHandler;
			GlobalManager.TableManager.TableJoinHandler += OnTableJoinHandler;
			CreateButton.ClickHandler += OnClickCreateButtonHandler;
			PlayNowButton.ClickHandler += OnClickPlayNowButtonHandler;
			JoinButton.ClickHandler += OnClickJoinButtonHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			GlobalManager.TableManager.TablesHandler -= OnTablesHandler;
			GlobalManager.TableManager.TableJoinHandler -= OnTableJoinHandler;
			CreateButton.ClickHandler -= OnClickCreateButtonHandler;
			PlayNowButton.ClickHandler -= OnClickPlayNowButtonHandler;
			JoinButton.ClickHandler -= OnClickJoinButtonHandler;
		}

		protected override void OnShow()
		{
			base.OnShow();
			ShowPassword(null);
			PullAllTables();
		}

		/// <summary>
		/// Asks the server for its tables; the list shows when they come.
		/// </summary>
		protected void PullAllTables()
		{
			GlobalManager.TableManager.GetTables();
		}

		protected abstract bool CheckFilter(Table item);

		/// <summary>
		/// The stakes of the tables (parameter CREDIT_PAY_FOR_JOIN).
		/// </summary>
		protected int[] GetBets()
		{
			string[] values = GlobalManager.parameterManager.GetArrayValue("CREDIT_PAY_FOR_JOIN", ',');
			int[] bets = new int[values.Length];
			for (int i = 0; i < values.Length; i++) {
				bets[i] = int.Parse(values[i]);
			}
			return bets;
		}

		private void OnTablesHandler(object sender, TableManager.TablesEventArgs e)
		{
			_tables.Clear();
			foreach (Table table in e.Tables) {
				if (CheckFilter(table)) {
					_tables.Add(table);
				}
			}
			ScrollView.ClearAll();
			ScrollView.SetSizeData(_tables.Count);
		}

		private void OnTableJoinHandler(object sender, EventArgs e)
		{
			GlobalManager.popupManager.HidePopup(this);
		}

		/// <summary>
		/// A private table asks for its password first.
		/// </summary>
		private void OnClickTableHandler(Table table)
		{
			if (table.HasPassword) {
				ShowPassword(table);
			} else {
				ShowPassword(null);
				GlobalManager.TableManager.Join(table.Id, string.Empty);
			}
		}

		/// <summary>
		/// An empty password shows PassError and sends nothing; a wrong one is refused by the server.
		/// </summary>
		private void OnClickJoinButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			string password = PasswordInput.text.Trim();
			if (string.IsNullOrEmpty(password)) {
				PassError.SetActive(true);
				return;
			}
			PassError.SetActive(false);
			GlobalManager.TableManager.Join(_privateTable.Id, password);
		}

		/// <summary>
		/// Shows the password input for the private table, empty, or hides it when table is null.
		/// </summary>
		private void ShowPassword(Table table)
		{
			_privateTable = table;
			PasswordInput.text = string.Empty;
			PasswordInput.gameObject.SetActive(table != null);
			JoinButton.gameObject.SetActive(table != null);
			PassError.SetActive(false);
		}

		private void OnClickCreateButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			GlobalManager.popupManager.ShowPopup(PopupName.CreateTablePopup);
		}

		private void OnClickPlayNowButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			GlobalManager.popupManager.ShowPopup(PopupName.PlayNowPopup);
		}

		#region IEnhancedScrollDelegate implementation

		public IEnhancedScrollItem CreateObject(EnhancedScroll scroll, Type type)
		{
			TableItem item = Instantiate(BaseTableItem);
			item.ClickHandler = OnClickTableHandler;
			return item;
		}

		public void SetData(EnhancedScroll scroll, IEnhancedScrollItem item, int index)
		{
			((TableItem)item).UpdateData(_tables[index]);
		}

		public Vector2 GetSizeItem(EnhancedScroll scroll, int index)
		{
			return BaseTableItem.GetSize();
		}

		public Type GetType(EnhancedScroll scroll, int index)
		{
			return BaseTableItem.GetType();
		}

		#endregion
	}
}
