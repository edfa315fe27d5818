/*
 * Builds, per instance, an ArrayList of release entries from oldest to newest out of static
 * readonly version constants. The constructor appends them in order and ends with the instance's
 * own current entry.
 */
using System.Collections;
using UnityEngine;

public class TrackedBundleVersion
{
    public static readonly string bundleIdentifier = "com.obdalio.rami";

    public ArrayList history = new ArrayList();

    /// <summary>
    /// The second argument runs from 0 through 7 and equals each entry's position in history, given
    /// the order the constructor adds them.
    /// </summary>
    public static readonly TrackedBundleVersionInfo Version_1_0_0 = new TrackedBundleVersionInfo("1.0.0", 0);
    public static readonly TrackedBundleVersionInfo Version_1_0_1 = new TrackedBundleVersionInfo("1.0.1", 1);
    public static readonly TrackedBundleVersionInfo Version_1_0_2 = new TrackedBundleVersionInfo("1.0.2", 2);
    public static readonly TrackedBundleVersionInfo Version_1_0_3 = new TrackedBundleVersionInfo("1.0.3", 3);
    public static readonly TrackedBundleVersionInfo Version_1_0_4 = new TrackedBundleVersionInfo("1.0.4", 4);
    public static readonly TrackedBundleVersionInfo Version_1_0_5 = new TrackedBundleVersionInfo("1.0.5", 5);
    public static readonly TrackedBundleVersionInfo Version_1_1_0 = new TrackedBundleVersionInfo("1.1.0", 6);
    public static readonly TrackedBundleVersionInfo Version_2_0_0 = new TrackedBundleVersionInfo("2.0.0", 7);

    /// <summary>
    /// This is a separate object holding the same values as Version_2_0_0, not a reference to that
    /// static.
    /// </summary>
    public TrackedBundleVersionInfo current = new TrackedBundleVersionInfo("2.0.0", 7);

    public TrackedBundleVersion()
    {
        history.Add(Version_1_0_0);
        history.Add(Version_1_0_1);
        history.Add(Version_1_0_2);
        history.Add(Version_1_0_3);
        history.Add(Version_1_0_4);
        history.Add(Version_1_0_5);
        history.Add(Version_1_1_0);
        // The last element is this instance's current object, not the Version_2_0_0 instance.
        history.Add(current);
    }
}
