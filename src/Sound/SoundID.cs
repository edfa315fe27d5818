/*
 * Names the sounds SoundManager plays; each name also names its generated clip.
 */
namespace Com.Obdalio.Sound
{
	public enum SoundID
	{
		Splash,
		Background,
		TableWin,
		TableLose
	}
}
