/// <summary>
/// Describes one bundle download request. It holds the save folder, the byte offset to resume from
/// and an expected MD5. It also carries the callbacks the download service invokes on completion,
/// on error, on start and when it saves partial progress.
/// </summary>
public class DownloadBundleTask {
    public DownloadBundleTask(BundleInfo bundleInfo, string pathToSave, SetValueDelegate onDownloaded, SetValueDelegate saveProgressOnAbort, string md5, int currentBytesDownloaded = 0, System.Action onError = null, System.Action onDownloadingStarted = null) {
        this.BundleInfo = bundleInfo;
        this.PathToSave = pathToSave;
        this.OnDownloaded = onDownloaded;
        this.SaveProgressOnAbort = saveProgressOnAbort;
        this.CurrentBytesDownloaded = currentBytesDownloaded;
        this.OnError = onError;
        this.OnDownloadingStarted = onDownloadingStarted;
        this.Md5 = md5;
    }

    public BundleInfo BundleInfo;
    public string PathToSave;
    /// <summary>
    /// This is the byte offset the download resumes from, and it is overwritten when the
    /// application pauses.
    /// </summary>
    public int CurrentBytesDownloaded;
    public SetValueDelegate OnDownloaded;
    public System.Action OnError;
    public SetValueDelegate SaveProgressOnAbort;
    public System.Action OnDownloadingStarted;
    public string Md5;

    public delegate void SetValueDelegate(int value);
}
