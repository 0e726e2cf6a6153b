/*
 * Runs bundle downloads one at a time as a persistent singleton. DownloadAssetBundle starts a task
 * at once when idle and otherwise queues it, dropping ids already waiting in the queue. A finished
 * file is checked against its MD5 when one is given, then reported through the task's callback,
 * and the next queued task starts unless paused. Errors restart the task automatically only while
 * the error count is at most one. After that, Error is set, the download aborts and the task's
 * OnError runs. Application pause and quit save partial progress and abort, and unpausing restarts
 * the saved task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DownloadBundlesService : AdvancedBehaviour {
    /// <summary>
    /// Pairs the active task with the operation returned by the download service, so progress
    /// queries can read both.
    /// </summary>
    private class DownloadableBundleInfo {
        public readonly DownloadBundleTask BundleTask;

		public DownloadOperation Operation;

        public DownloadableBundleInfo(DownloadBundleTask task) {
            BundleTask = task;
        }
    }

    /// <summary>
    /// Created lazily by Instance on a new GameObject, and Awake keeps it alive across scene loads.
    /// </summary>
    private static DownloadBundlesService _instance;
    private readonly List<DownloadBundleTask> _downloadQueue = new List<DownloadBundleTask>();
    /// <summary>
    /// This is the task downloading now, or null when idle, and at most one runs at a time.
    /// </summary>
    private DownloadableBundleInfo _currentDownloadablePackage;
    /// <summary>
    /// Byte offset the current download resumed from, so only the remaining range counts toward
    /// progress.
    /// </summary>
    private int _startPackageFromByte;
    private float _downloadTime;
    /// <summary>
    /// Sizes of bundles completed in this batch, reset to 0 when no work remains.
    /// </summary>
    private long _totalBytesDownloaded;
    /// <summary>
    /// Only RestartCurrentTask with its default argument resets this count, so it is not cleared by
    /// a successful download.
    /// </summary>
    private int _errorsCount;
    private bool _isPaused;
    private DownloadBundleTask _packageToRestore;

    public static DownloadBundlesService Instance {
        get {
            if (_instance == null) {
                var go = new GameObject("DownloadBundlesService");
                _instance = go.AddComponent<DownloadBundlesService>();
            }

            return _instance;
        }
    }

    public long TotalBytesDownloaded {
        get {
            // Estimates the active bundle's received bytes from progress over the remaining range.
            // For example, progress 0.5 on a 1000-byte bundle resumed from byte 200 adds 400.
            long curPackageBytes =  _currentDownloadablePackage != null ? (long)(_currentDownloadablePackage.Operation.Progress *
                (_currentDownloadablePackage.BundleTask.BundleInfo.BundleSize - _startPackageFromByte)) : 0;

            return _totalBytesDownloaded + curPackageBytes;
        }
    }

    public long TotalBytesNotDownloaded {
        get {
            // Counts the active bundle's size minus its estimated received bytes, plus the full
            // size of every queued bundle.
            long bytesNotDownloaded = _currentDownloadablePackage != null ? _currentDownloadablePackage.BundleTask.BundleInfo.BundleSize - (long)(
                _currentDownloadablePackage.Operation.Progress *
                (_currentDownloadablePackage.BundleTask.BundleInfo.BundleSize - _startPackageFromByte)) : 0;
            foreach (DownloadBundleTask packageDownloadInfo in _downloadQueue) {
                bytesNotDownloaded += packageDownloadInfo.BundleInfo.BundleSize;
            }

            return bytesNotDownloaded;
        }
    }

    public float TotalProgress {
        get {
            long sizeDownloaded = TotalBytesDownloaded;
            long sizeNotDownloaded = TotalBytesNotDownloaded;

            // Guards the division when no bytes are known, such as when idle or when every size is
            // 0.
            if (sizeNotDownloaded + sizeDownloaded == 0) {
                return 0.0f;
            }

            return Mathf.Max(0.0f, (float)sizeDownloaded / (float)(sizeDownloaded + TotalBytesNotDownloaded));
        }
    }

    public float ApproximateLeftTime {
        get {
            if (!HasWork) {
                return 0;
            }
            // Scales elapsed time by the ratio of remaining to received bytes. For example, 30
            // seconds for 2 MB with 6 MB left gives 90 seconds.
            return (float)((double)TotalBytesNotDownloaded * _downloadTime / TotalBytesDownloaded);
        }
    }

    public bool HasWork {
        get {
            return _currentDownloadablePackage != null || _downloadQueue.Count > 0;
        }
    }

    public string Error {
        get;
        private set;
    }

    public bool IsError {
        get {
            return Error != null;
        }
    }

	public float CurrentBundleProgress {
		get {
			return (_currentDownloadablePackage == null) ? 0.0f : _currentDownloadablePackage.Operation.Progress;
		}
	}

    private void Awake() {
        DontDestroyOnLoad(this);
    }

    private void OnPackageDownloaded(DownloadBundleTask task) {
        if (task.OnDownloaded != null) {
			// Reports the total size the downloader saw, not the BundleSize from the metadata.
			task.OnDownloaded(_currentDownloadablePackage.Operation.TotalFileBytes);
        }

        _totalBytesDownloaded += task.BundleInfo.BundleSize;
        _currentDownloadablePackage = null;

        // While paused the queue is left alone, and Resume later starts the next task because the
        // slot is now empty.
        if (!IsPaused) {
            StartDownloadNextBundleFromQueue();
        }

        // Resets timing and byte totals once nothing is active or queued, so the next batch's
        // estimates start fresh.
        if (!HasWork) {
            _downloadTime = 0;
            _totalBytesDownloaded = 0;
        }
    }

    private void EnqueuePackage(DownloadBundleTask task) {
        // Matching is by bundle id against the queue only.
        if (_downloadQueue.Find(bundleInfo => bundleInfo.BundleInfo.BundleId == task.BundleInfo.BundleId) != null) {
            return;
        }
        _downloadQueue.Add(task);
    }

    private void StartDownloadNextBundleFromQueue() {
        if (_downloadQueue.Count <= 0) {
            return;
        }

        DownloadBundleTask nextTask = _downloadQueue[0];
        _downloadQueue.RemoveAt(0);
        DownloadAssetBundle(nextTask);
    }

    public bool BundleEnqueued(string bundleId) {
        return (_currentDownloadablePackage != null && _currentDownloadablePackage.BundleTask.BundleInfo.BundleId == bundleId) || 
            _downloadQueue.Find(task => task.BundleInfo.BundleId == bundleId) != null;
    }

    public void DownloadAssetBundle(DownloadBundleTask task) {
        // add to queue
        if (_currentDownloadablePackage != null) {
            EnqueuePackage(task);
            return;
        }

        // Starting a new download clears any previous error message.
        Error = null;

        // Resumes from the task's saved offset, and the file is named by the bundle id plus
        // .unity3d.
        _startPackageFromByte = task.CurrentBytesDownloaded;
        _currentDownloadablePackage = new DownloadableBundleInfo(task);

        var downloadService = new DownloadService(ActionQueue.Instance);

        _currentDownloadablePackage.Operation = downloadService.Download(task.BundleInfo.BundleUrl,
            task.PathToSave, task.BundleInfo.BundleId + ".unity3d", _startPackageFromByte, delegate(object data) {
                // With no MD5 given the file is accepted. A mismatch restarts the task without
                // resetting the error count.
                if (string.IsNullOrEmpty(task.Md5) || Md5Utils.CheckFileMD5(task.PathToSave + "/" + task.BundleInfo.BundleId + ".unity3d", task.Md5)) {
                    OnPackageDownloaded(task);
                } else {
                    Debug.LogError("Error on checking MD5 summ of file " + task.BundleInfo.BundleId + ". Restarting downloading.");
                    RestartCurrentTask(false);
                }
            }, delegate (object data) {
                Debug.LogError("Download error: " + data);
                _errorsCount++;

                if (_errorsCount <= 1) {
                    Debug.LogWarning("Automatic restart downloading current task!");
                    RestartCurrentTask(false);
                } else {
                    Debug.LogWarning("Stop downloading, whaiting user action!");
                    Error = data.ToString();

                    // The active package stays set after this abort, so HasWork stays true and
                    // RestartCurrentTask can retry it.
                    _currentDownloadablePackage.Operation.Abort();

                    if (task.OnError != null) {
                        task.OnError();
                    }
                }

            });

        if (task.OnDownloadingStarted != null) {
            task.OnDownloadingStarted();
        }
    }

    public void Pause() {
        // The flag is set even when idle, so a later completion does not pull the next queued
        // task.
        if (_isPaused) {
            return;
        }

        _isPaused = true;

        if (_currentDownloadablePackage == null) {
            return;
        }

        _currentDownloadablePackage.Operation.Pause();
    }

    public void Resume() {
        if (!_isPaused) {
            return;
        }

        _isPaused = false;

        // If nothing was active, the queue is kick-started here, and otherwise the paused
        // operation continues.
        if (_currentDownloadablePackage == null) {
            StartDownloadNextBundleFromQueue();
        } else {
            _currentDownloadablePackage.Operation.Resume();
        }
    }

    public void RestartCurrentTask(bool resetErrorsCount = true) {
        if (_currentDownloadablePackage == null) {
            return;
        }

        if (resetErrorsCount) {
            _errorsCount = 0;
        }

        DownloadBundleTask bundleTask = _currentDownloadablePackage.BundleTask;
        // The received byte count goes to the task's save callback before aborting, then
        // DownloadAssetBundle starts the same task again.
        _currentDownloadablePackage.BundleTask.SaveProgressOnAbort(_currentDownloadablePackage.Operation.DownloadedFileBytes);
        _currentDownloadablePackage.Operation.Abort();
        _currentDownloadablePackage = null;

        DownloadAssetBundle(bundleTask);
    }

    public bool IsPaused {
        get {
            return _isPaused;
        }
    }

    private void Update() {
        //If has work and no error, increase the time
        if (HasWork && !IsPaused && !IsError) {
            // Unscaled delta time keeps the measured duration independent of Time.timeScale.
            _downloadTime += Time.unscaledDeltaTime;
        }
    }

    private void SaveDownloadProgressAndAbortCurrentTask() {
        if (_currentDownloadablePackage == null) {
            return;
        }

        DebugUtils.Log("Save progress", DebugLevel.Debug);

        // save current package info for restore
        if (_currentDownloadablePackage.BundleTask.SaveProgressOnAbort != null) {
			_currentDownloadablePackage.BundleTask.SaveProgressOnAbort(_currentDownloadablePackage.Operation.DownloadedFileBytes);
        }

        _currentDownloadablePackage.Operation.Abort();
        _currentDownloadablePackage = null;
    }

    private void OnApplicationPause(bool pauseStatus) {
        // The flag follows the application state, overriding any earlier Pause or Resume.
        _isPaused = pauseStatus;

        if (pauseStatus) {
            if (_currentDownloadablePackage == null) {
                return;
            }
            _packageToRestore = _currentDownloadablePackage.BundleTask;
            // Storing the received bytes on the task makes the later restart resume from that
            // offset.
            _packageToRestore.CurrentBytesDownloaded = _currentDownloadablePackage.Operation.DownloadedFileBytes;

            SaveDownloadProgressAndAbortCurrentTask();
        } else {
            if (_packageToRestore == null) {
                return;
            }

            DownloadAssetBundle(_packageToRestore);
            _packageToRestore = null;

        }
    }

    private void OnApplicationQuit() {
        SaveDownloadProgressAndAbortCurrentTask();
    }

    public void CancelDownloadAssetBundle(DownloadBundleTask task) {
        // A task other than the active one is removed from the queue. The active one is aborted
        // and the slot is cleared without starting the next task.
        if (_currentDownloadablePackage == null || _currentDownloadablePackage.BundleTask != task) {
            _downloadQueue.Remove(task);
        } else if (_currentDownloadablePackage != null) {
			_currentDownloadablePackage.Operation.Abort ();
			_currentDownloadablePackage = null;
        }
    }
}
