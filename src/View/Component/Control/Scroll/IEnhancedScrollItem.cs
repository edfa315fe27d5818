namespace Com.Obdalio.View.Component.Control.Scroll
{
	/// <summary>
	/// An item of an EnhancedScroll (a component): Index is the data index it shows.
	/// </summary>
	public interface IEnhancedScrollItem
	{
		int Index { get; set; }

		/// <summary>
		/// Called when the scroll stops using the item for its data.
		/// </summary>
		void OnDeactive();

		/// <summary>
		/// Called when the scroll drops the item for good.
		/// </summary>
		void Dispose();
	}
}
