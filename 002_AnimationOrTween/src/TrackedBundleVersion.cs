/// <summary>
/// The application's bundle version; current is the version that runs.
/// </summary>
public class TrackedBundleVersion
{
    public static readonly TrackedBundleVersion current = new TrackedBundleVersion("1.0");

    public readonly string version;

    public TrackedBundleVersion(string version)
    {
        this.version = version;
    }
}
