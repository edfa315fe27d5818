/*
 * A draggable Rami card view with a group index, where -1 means no group. Dragging turns off its
 * image's raycast target so pointer hits reach what lies beneath. Highlighting swaps in a golden
 * tint. Three helpers give points offset from the card by fractions of its size for placing a bar.
 */
using UnityEngine;
using Com.Obdalio.View.InGame.CardBase;
using UnityEngine.UI;

namespace Com.Obdalio.View.InGame.Rami.Card
{
	public class RamiCardItem : CardItem
	{
		public Color DisabledMaskColor;
		public Color GoldenMaskColor;
		public sbyte GroupShowIndex;
		public bool CanDrag;
		private bool _isDragging = false;
		public bool IsDragging
		{
			get { return _isDragging; }
			set
			{
				_isDragging = value;
				// While dragging, the card's image stops catching raycasts; it catches them again
				// when dragging ends.
				SetActiveRaycastTarget(!value);
			}
		}
		
		protected override void Start()
		{
			base.Start();
			GroupShowIndex = -1;
		}
		public override void SetHighlightColor(bool isHighlight = true)
		{
			base.SetHighlightColor(isHighlight);

			if (isHighlight) {
				// Applied after the base highlight, so this tint is what shows.
				CardImage.color = GoldenMaskColor;
			} else {
				CardImage.color = Color.white;
			}
			
		}
		
		public Vector2 BeginBarPos()
		{
			RectTransform rectTransform = (RectTransform)transform;
			// With a size of 120 by 160 the x offset is -40 and the y offset is -40.
			return new Vector2(transform.localPosition.x - rectTransform.sizeDelta.x / 3, transform.position.y - rectTransform.sizeDelta.y/4);
		}

		public Vector2 CenterBarPos()
		{
			RectTransform rectTransform = (RectTransform)transform;
			// With a size of 120 by 160 the x offset is -30 and the y offset is -40.
			return new Vector2(transform.position.x - rectTransform.sizeDelta.x / 4, transform.position.y - rectTransform.sizeDelta.y/4);
		}
		
		public Vector2 EndBarPos()
		{
			RectTransform rectTransform = (RectTransform)transform;
			return new Vector2(transform.localPosition.x + rectTransform.sizeDelta.x / 3, transform.position.y - rectTransform.sizeDelta.y/4);
		}
		public void ResetGroupIndex()
		{
			GroupShowIndex = -1;
		}
		
		public void SetActiveRaycastTarget(bool isActive)
		{
			// Expects an Image component on the same object; GetComponent returns null otherwise
			// and this line throws.
			gameObject.GetComponent<Image>().raycastTarget = isActive;
		}
	}
}
