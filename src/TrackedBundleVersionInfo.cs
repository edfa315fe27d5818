/// <summary>
/// One released version of the bundle: its version name and its build number.
/// </summary>
public class TrackedBundleVersionInfo
{
    public readonly string version;

    public TrackedBundleVersionInfo(string version, int index)
    {
        this.version = version;
    }
}
