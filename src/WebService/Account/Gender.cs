/*
 * Names a gender; the enum holds one value, Male.
 */
namespace Com.Obdalio.WebService.Account
{
	public enum Gender
	{
		Male
	}
}
