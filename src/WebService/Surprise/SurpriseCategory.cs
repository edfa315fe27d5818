namespace Com.Obdalio.WebService.Surprise
{
	/// <summary>
	/// A category of the in-game surprise shop; Image is its picture's path under ImageHost.
	/// </summary>
	public class SurpriseCategory
	{
		public string Name { get; set; }
		public string Image { get; set; }
	}
}
