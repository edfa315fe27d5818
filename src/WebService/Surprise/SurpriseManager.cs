using Com.Obdalio.Data;

namespace Com.Obdalio.WebService.Surprise
{
	public class SurpriseManager
	{
		/// <summary>
		/// The category's picture under ImageHost, scaled to the given size.
		/// </summary>
		public string GetCategoryImageUrl(SurpriseCategory category, int width, int height)
		{
			return Model.Instance.GameConfiguration.ImageHost + "upload/w_" + width + ",h_" + height + "/" + category.Image;
		}
	}
}
