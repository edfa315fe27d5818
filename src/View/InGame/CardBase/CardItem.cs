using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Com.Obdalio.View.InGame.CardBase
{
	/// <summary>
	/// A card on the table or in the hand, by its code ("AC", "1H" for the ten of hearts, "0R" and
	/// "0B" the jokers). Its label reads the card ("10H", "JOKER"), with "*" while it is highlighted.
	/// </summary>
	[RequireComponent(typeof(Image))]
	public class CardItem : BaseView, IPointerClickHandler
	{
		public Image CardImage;
		public Text CardLabel;

		private bool _isHighlight;

		public event EventHandler ClickHandler;

		public string CardName {
			get;
			private set;
		}

		protected virtual void Start()
		{
			Init();
		}

		public void SetCard(string cardName)
		{
			CardName = cardName;
			ShowLabel();
		}

		public virtual void SetHighlightColor(bool isHighlight = true)
		{
			_isHighlight = isHighlight;
			ShowLabel();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			OnClick();
		}

		private void ShowLabel()
		{
			string text;
			if (string.IsNullOrEmpty(CardName)) {
				text = string.Empty;
			} else if (CardName[0] == '0') {
				text = "JOKER";
			} else {
				text = (CardName[0] == '1' ? "10" : CardName.Substring(0, 1)) + CardName.Substring(1);
			}
			CardLabel.text = _isHighlight ? text + " *" : text;
		}

		protected virtual void OnClick()
		{
			if (ClickHandler != null) {
				ClickHandler(this, EventArgs.Empty);
			}
		}
	}
}
