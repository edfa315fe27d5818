namespace Com.Obdalio.WebService.Challenge
{
	/// <summary>
	/// A daily challenge of the player.
	/// </summary>
	public class GameChallengeItem
	{
		public int Id { get; set; }
	}
}
