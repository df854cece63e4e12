/*
 * Queues URLs and downloads them one after another on a single worker thread into the local asset
 * cache, then calls each URL's callback with the result. Download adds to the queue, the callback
 * table and the progress table under one lock. The worker dequeues a URL and blocks on a WebClient
 * transfer, whose events update progress and fire the callback. Init must be called to start the
 * worker, and Dispose ends it after the current download. A URL's progress stays readable through
 * GetDownloadData after it completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Threading;

public class DownloadManager {

    /// <summary>
    /// Progress of one URL, overwritten in place by the progress event.
    /// </summary>
    public class DownloadData
    {
        public long bytesReceived;
        public long totalBytesToReceive;
        public int progressPercentage;
    }

    /// <summary>
    /// The field initializer runs the constructor while _instance is still null, so only later
    /// direct constructions log the error, and they still create an object.
    /// </summary>
    private static DownloadManager _instance = new DownloadManager();
    public static DownloadManager instance{
        get{
            return _instance;
        }
    }

    private Thread _thread;
    private bool _isAlive = false;

    private Stopwatch _sw = new Stopwatch();

    private readonly object _locker = new object();
    private Queue<string> _queue = new Queue<string>();

    private string _currDownloadFile = string.Empty;
    private IDictionary<string,Action<bool>> _callbacks = new Dictionary<string,Action<bool>>();

    private IDictionary<string,DownloadData> _downloadDatas = new Dictionary<string, DownloadData>();

    public DownloadManager()
    {
        if (_instance != null)
        {
            UnityEngine.Debug.LogError("Please use instance to get DownloadManager");
            return;
        }
    }

    /// <summary>
    /// The thread is not marked as background, so it runs until Dispose clears _isAlive. Calling
    /// Init again starts a second worker on the same queue.
    /// </summary>
    public void Init()
    {
        _isAlive = true;
        _thread = new Thread(_OnUpdate);
        _thread.Start();
    }

    /// <summary>
    /// A URL whose callback is still pending is rejected with a log, and this check runs before the
    /// lock. A URL requested again after completion gets a fresh DownloadData that replaces its old
    /// progress.
    /// </summary>
    public void Download(string url, Action<bool>  callback)
    {
        if (_callbacks.ContainsKey (url)) {
            UnityEngine.Debug.LogError ("Error: Please wait download complete !");
            return;
        }
        lock (_locker) {
            _callbacks.Add (url, callback);
            if (_downloadDatas.ContainsKey (url)) {
                _downloadDatas [url] = new DownloadData ();
            } else {
                _downloadDatas.Add (url, new DownloadData ());
            }
            _queue.Enqueue (url);
        }

    }

    private void _OnUpdate()
    {
        while (_isAlive) {
            // Only the dequeue holds the lock; the download runs outside it, so Download calls
            // from other threads only queue and return.
            string url = null;
            lock (_locker) {
                if (_queue.Count > 0) {
                    url = _queue.Dequeue ();
                }
            }
            if (url != null) {
                try
                {
                    _OnDownloadFile (url);

                }catch(Exception ex)
                {
                    UnityEngine.Debug.LogError(ex.Message);
                }
            }
            Thread.Sleep (1);
        }
        _thread = null;
    }

    private void _OnDownloadFile(string url){
        // Tells the event handlers which URL's entries to update.
        _currDownloadFile = url;
        using (WebClient client = new WebClient ()) {
            _sw.Start ();
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler (_ProgressChanged);
            client.DownloadFileCompleted += new AsyncCompletedEventHandler (_DownloadFileCompleted);
            // Saves to the local cache under the URL's file name and waits until the completion
            // callback has run, so one download is handled at a time.
            string savePath = AssetConst.localCacheURI + System.IO.Path.GetFileName (new Uri (url).LocalPath);
            // A URL whose path ends in /pack/a.zip is saved as a.zip in the cache, so different
            // URLs with the same file name share one target.
            Core.FileTool.CreateDirectory (savePath);
            client.DownloadFileTaskAsync (new Uri (url), savePath).Wait ();
        }
    }


    private void _DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        // Removing the callback after invoking it lets the same URL be requested again. Success
        // means not cancelled and no error.
        // The lock keeps Download's changes to the tables apart from the transfer's callbacks.
        _sw.Reset ();
        lock (_locker) {
            if (_callbacks.ContainsKey (_currDownloadFile)) {
                _callbacks [_currDownloadFile].Invoke (!e.Cancelled && e.Error == null);
                _callbacks.Remove (_currDownloadFile);
            }
        }
    }

    private void _ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        lock (_locker) {
            if (_downloadDatas.ContainsKey (_currDownloadFile)) {
                _downloadDatas [_currDownloadFile].bytesReceived = e.BytesReceived;
                _downloadDatas [_currDownloadFile].totalBytesToReceive = e.TotalBytesToReceive;
                _downloadDatas [_currDownloadFile].progressPercentage = e.ProgressPercentage;
            }
        }
    }

    /// <summary>
    /// Reads without the lock and returns the live object, so its values can change while the
    /// caller reads them. Returns null for a URL that was never requested.
    /// </summary>
    public DownloadData GetDownloadData(string url)
    {
        if (_downloadDatas.ContainsKey (url)) {
            return _downloadDatas [url];
        }
        return null;
    }
    /// <summary>
    /// Only clears the flag, so the worker leaves after its current download and sleep.
    /// </summary>
    public void Dispose()
    {
        _isAlive = false;
    }

}
