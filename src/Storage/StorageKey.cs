/*
 * StorageManager's keys; each name is its file's name, so renaming one loses its saved value.
 */
namespace Com.Obdalio.Storage
{
	public enum StorageKey
	{
		ObdalioToken,
		LoginType,
		FirstOpen
	}
}
