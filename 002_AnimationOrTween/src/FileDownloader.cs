/*
 * Downloads one URL into a local file on a background thread and reports the saved path or the
 * exception through callbacks. It resumes from a given byte offset when the local file already
 * holds at least that many bytes. Download stores the request and starts the thread. The thread
 * sends an HTTP range request, cuts the file back to the resume point, then copies the response in
 * 4 KB chunks until the expected length is reached. Abort and SetPaused may be called from other
 * threads: Abort closes the streams under the same lock the thread holds while writing, and the
 * thread rechecks the running flag inside that lock before each write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Threading;

public class FileDownloader
{
    private const int BufferSize = 1024 * 4;
    private const int Timeout = 10000;

    private DownloadService.DownloadCallback _successCallBack;
    private DownloadService.DownloadCallback _errorCallBack;

    private string _fileName;
    private string _url;
    private string _saveFilePath;

    /// <summary>
    /// Offset asked for by the caller; used only when the existing file is at least this long.
    /// </summary>
    private int _startFromByte;
    /// <summary>
    /// Expected total size in bytes, including the resumed prefix; int.MaxValue while the server
    /// has given no length.
    /// </summary>
    private int _contentLength;
    /// <summary>
    /// Bytes present so far, counted from the start of the file rather than from the start of this
    /// session.
    /// </summary>
    private int _downloadLenght;
    private int _bytesRead;

    private Stream _networkStream;
    private FileStream _fileStream;

    private Thread _downloadThread;

    /// <summary>
    /// Set by Download and cleared by Abort or on completion.
    /// </summary>
    private bool _isDownloading;
    private bool _isPaused;
    /// <summary>
    /// Full local path, built as the save directory plus "/" plus the file name.
    /// </summary>
    private string _downloadedFilePath;

    private readonly object _lock = new object();

    #region Get Information

    public int BytesReaded
    {
        get
        {
            lock (this) // thread safe
            {
                return _downloadLenght;
            }
        }
    }

    public int TotalBytes
    {
        get
        {
            lock (this) // thread safe
            {
                return _contentLength;
            }
        }
    }

    public string Error { get; private set; }

    public bool IsAborted { get; private set; }

    #endregion Get Information


    private void SetDownloadedBytes(int value)
    {
        lock (this) // thread safe
        {
            _downloadLenght = value;
        }
    }

    /// <summary>
    /// Drops both callbacks, so neither fires after an abort or after the success callback has run.
    /// </summary>
    private void Clear()
    {
        _successCallBack = null;
        _errorCallBack = null;
    }


    public void Download(string url, string saveFilePath, DownloadService.DownloadCallback onSuccess, DownloadService.DownloadCallback onError)
    {
        Download(url, saveFilePath, null, 0, onSuccess, onError);
    }

    public void Download(string url, string saveFilePath, string fileName, DownloadService.DownloadCallback onSuccess, DownloadService.DownloadCallback onError)
    {
        Download(url, saveFilePath, fileName, 0, onSuccess, onError);
    }

    public void Download(string url, string saveFilePath, string fileName, int startFromByte, DownloadService.DownloadCallback onSuccess, DownloadService.DownloadCallback onError)
    {
        // Only one download runs per instance; a call made while one is active returns without
        // queueing anything.
        if (_isDownloading)
            return;

        _isDownloading = true;
        IsAborted = false;
        Error = null;

        _url = url;
        _fileName = fileName;
        _saveFilePath = saveFilePath;
        _startFromByte = startFromByte;

        _successCallBack = onSuccess;
        _errorCallBack = onError;

        _downloadThread = new Thread(OnDownloadThread) { IsBackground = true };
        _downloadThread.Start();
    }

    /// <summary>
    /// Marks the download as aborted and stopped, then closes any open streams under the lock so
    /// they are not closed in the middle of a write.
    /// </summary>
    public void Abort()
    {
        IsAborted = true;
        _isDownloading = false;

        lock (_lock)
        {
            if (_networkStream != null)
                _networkStream.Close();

            if (_fileStream != null)
                _fileStream.Close();

            Clear();
        }
    }

    /// <summary>
    /// The download loop polls this flag and sleeps 100 ms per check while it is set, keeping the
    /// connection open.
    /// </summary>
    public void SetPaused(bool value)
    {
        _isPaused = value;
    }

    #region Thread

    void OnDownloadThread()
    {
        byte[] buffer = new byte[BufferSize];

        try
        {
            Uri u = new Uri(_url);
            // With no file name given, the last segment of the URL path is used:
            // ".../files/data.bin" gives "data.bin".
            _fileName = _fileName ?? Path.GetFileName(u.LocalPath);

            if (!Directory.Exists(_saveFilePath))
                Directory.CreateDirectory(_saveFilePath);

            _downloadedFilePath = _saveFilePath + "/" + _fileName;
            bool isFileExist = File.Exists(_downloadedFilePath);

            long fileLenght = isFileExist ? new FileInfo(_downloadedFilePath).Length : 0;

            if (fileLenght < _startFromByte)
            {
                DebugUtils.Log("File len problem, fileLenght = " + fileLenght + " startFromByte = " + _startFromByte, DebugLevel.Debug);
            }

            // Resumes only when the local file already covers the requested offset. For example,
            // with startFromByte 3000, a 2000-byte file restarts at 0, while a 5000-byte file
            // resumes at 3000.
            int startPosition = (isFileExist && fileLenght >= _startFromByte) ? _startFromByte : 0;

            lock (_lock)
            {
                // An Abort that arrived before the request ends the thread without contacting the
                // server.
                if (IsAborted)
                {
                    return;
                }

                //open the stream for the remote server file
                HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(_url);
                httpReq.Timeout = Timeout;
                // Asks the server for bytes from startPosition to the end, and starts the progress
                // count at that offset.
                httpReq.AddRange(startPosition);
                _downloadLenght = startPosition;

                HttpWebResponse httpRes = (HttpWebResponse)httpReq.GetResponse();
                _networkStream = httpRes.GetResponseStream();
                // A range response reports only the remaining bytes, so the total is start plus
                // remaining: 3000 + 7000 = 10000. With no length given (-1), the file runs until the
                // server ends it.
                _contentLength = httpRes.ContentLength < 0 ? int.MaxValue : _downloadLenght + Convert.ToInt32(httpRes.ContentLength);
            }

            // Checked again because Abort may have run while the response was being fetched.
            if (IsAborted)
            {
                return;
            }

            lock (_lock)
            {
                //Create the local file
                _fileStream = new FileStream(_downloadedFilePath, FileMode.OpenOrCreate);
                //Drop what lies past the resume position and seek the stream to it
                _fileStream.SetLength(startPosition);

                if (startPosition > 0)
                    _fileStream.Seek(startPosition, SeekOrigin.Begin);
            }

            //Start the communication
            while (_isDownloading)
            {
                if (_isPaused)
                {
                    Thread.Sleep(100);
                    continue;
                }

                //The file is not fully downloaded
                if (_downloadLenght < _contentLength)
                {
                    //Request 4K of data
                    _bytesRead = _networkStream.Read(buffer, 0, buffer.Length);
                    // The end of the stream: the whole file when its length was not given, else a
                    // download cut off.
                    if (_bytesRead == 0)
                    {
                        if (_contentLength != int.MaxValue)
                            throw new IOException("The connection closed after " + _downloadLenght + " of " + _contentLength + " bytes");
                        // Setting the total to the bytes received sends the next pass into the
                        // completion branch.
                        _contentLength = _downloadLenght;
                        continue;
                    }

                    lock (_lock)
                    {
                        // Abort may have closed the file stream between the Read and this lock;
                        // the flag check keeps the write away from it.
                        if (!_isDownloading)
                            break;

                        //Increment  downloaded lenght
                        SetDownloadedBytes(_downloadLenght + _bytesRead);
                        //Write the downloaded data
                        _fileStream.Write(buffer, 0, _bytesRead);
                    }
                }
                else
                {
                    lock (_lock)
                    {
                        if (!_isDownloading)
                            break;

                        //Close the streams
                        _fileStream.Close();
                        _networkStream.Close();
                        _isDownloading = false;
                    }

                    // Sets progress to exactly the total, so BytesReaded equals TotalBytes after
                    // success.
                    SetDownloadedBytes(_contentLength);

                    if (_successCallBack != null)
                        _successCallBack(_downloadedFilePath);

                    Clear();
                    return;
                }
            }
        }
        catch (ThreadAbortException)
        {
            // An aborted thread is handled like a call to Abort: the streams are closed, the
            // callbacks are dropped and no error callback runs.
            Abort();
        }
        catch (Exception e)
        {
            // Any other failure, including the early-close IOException above, is stored in Error
            // and passed to the error callback before the streams are closed and the callbacks
            // cleared.
            Error = e.ToString();

            UnityEngine.Debug.LogError(e.ToString());
            if (_errorCallBack != null)
                _errorCallBack(e);

            Abort();
        }
    }

    #endregion
}
