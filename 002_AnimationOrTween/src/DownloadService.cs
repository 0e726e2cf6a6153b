/// <summary>
///     Service for loading any file via http
/// </summary>
public class DownloadService {
    /// <summary>
    /// This signature is shared by the success and error callbacks, and the downloader's response
    /// is passed through unchanged.
    /// </summary>
    public delegate void DownloadCallback(object data);

    private DownloadCallback _clientSuccessCallBack;
    private DownloadCallback _clientErrorCallBack;

    /// <summary>
    /// Each service instance has one downloader, so a second Download call on it reuses this
    /// downloader and replaces the stored callbacks.
    /// </summary>
    private readonly FileDownloader _fileDownloader = new FileDownloader();
    private readonly ActionQueue _actionQueue;

    public DownloadService(ActionQueue actionQueue) {
        _actionQueue = actionQueue;
    }

    /// <summary>
    /// Starts at startFromByte and returns an operation that reads live progress from the same
    /// downloader.
    /// </summary>
    public DownloadOperation Download(string url, string folderToSave, string fileName, int startFromByte, DownloadCallback onSuccessCallBack, DownloadCallback onErrorCallBack) {
        DebugUtils.Log("Start downloading from " + url + " and from byte position " + startFromByte, DebugLevel.Debug);

        _clientErrorCallBack = onErrorCallBack;
        _clientSuccessCallBack = onSuccessCallBack;

        _fileDownloader.Download(url, folderToSave, fileName, startFromByte, OnSuccess, OnError);

        return new DownloadOperation(_fileDownloader);
    }

    /// <summary>
    /// Convenience overload with no file name, starting at byte 0.
    /// </summary>
    public DownloadOperation Download(string url, string folderToSave, DownloadCallback onSuccessCallBack, DownloadCallback onErrorCallBack) {
        return Download(url, folderToSave, null, 0, onSuccessCallBack, onErrorCallBack);
    }

    /// <summary>
    /// Completion is not forwarded directly but queued on the ActionQueue, so the client callback
    /// runs whenever that queue executes its actions.
    /// </summary>
    private void OnSuccess(object downloadResponse) {
        _actionQueue.AddAction(delegate {
            _clientSuccessCallBack(downloadResponse);
        });
    }

    private void OnError(object downloadResponse) {
        _actionQueue.AddAction(delegate {
            _clientErrorCallBack(downloadResponse);
        });
    }
}
