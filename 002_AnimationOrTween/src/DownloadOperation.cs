/// <summary>
/// Wraps a FileDownloader to expose its byte counts, progress, completion, abort and error state.
/// It also forwards abort, pause and resume calls to it.
/// </summary>
public class DownloadOperation {
    private readonly FileDownloader _downloader;

    public DownloadOperation(FileDownloader downloader) {
        _downloader = downloader;
    }

    public float Progress {
        get {
            // For example, 250 of 1000 bytes gives 0.25, and it returns 0 until the total size is
            // known.
            return _downloader.TotalBytes > 0 ? DownloadedFileBytes / (float) TotalFileBytes : 0;
        }
    }

    public int TotalFileBytes {
        get {
            return _downloader.TotalBytes;
        }
    }

    public int DownloadedFileBytes {
        get {
            return _downloader.BytesReaded;
        }
    }

    public bool IsDone {
        get {
            // Requires a known positive total, so a download that has not reported its size is
            // never done.
            return TotalFileBytes > 0 && DownloadedFileBytes >= TotalFileBytes;
        }
    }

    public bool IsAborted {
        get {
            return _downloader.IsAborted;
        }
    }

    public bool IsError {
        get {
            return _downloader.Error != null;
        }
    }

    public string Error {
        get {
            return _downloader.Error;
        }
    }

    public void Abort() {
        _downloader.Abort();
    }

    public void Pause() {
        _downloader.SetPaused(true);
    }

    public void Resume() {
        _downloader.SetPaused(false);
    }
}
