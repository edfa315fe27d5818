namespace Com.Obdalio.View.Component.Control.Scroll
{
	/// <summary>
	/// An item of an EnhancedScroll (a component).
	/// </summary>
	public interface IEnhancedScrollItem
	{
		/// <summary>
		/// Called when the scroll drops the item for good.
		/// </summary>
		void Dispose();
	}
}
