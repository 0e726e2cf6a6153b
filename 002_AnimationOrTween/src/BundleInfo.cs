/*
 * Holds read-only metadata for one downloadable bundle, set once in the constructor.
 */
using UnityEngine;

public class BundleInfo {
    /// <summary>
    /// Hash defaults to null and size to 0, and the download service adds this size into its byte
    /// and progress totals.
    /// </summary>
    public BundleInfo(string bundleId, string bundleUrl, int bundleVersion, string bundleHash = null, long bundleSizeBytes = 0) {
        this.BundleId = bundleId;
        this.BundleUrl = bundleUrl;
        this.BundleVersion = bundleVersion;
        this.BundleSize = bundleSizeBytes;
        this.BundleHash = bundleHash;
    }

    public string BundleId {
        get;
        private set;
    }

    public string BundleUrl {
        get;
        private set;
    }

    public int BundleVersion {
        get;
        private set;
    }

    public long BundleSize {
        get;
        private set;
    }

    public string BundleHash {
        get;
        private set;
    }
}
