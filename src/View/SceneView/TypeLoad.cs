namespace Com.Obdalio.View.SceneView
{
	/// <summary>
	/// How LoadScene.Load loads a scene; callers pass its default, and LoadScene does not read it.
	/// </summary>
	public enum TypeLoad
	{
	}
}
