/*
 * Runs one file download and one archive extraction at a time on background threads, and exposes
 * their progress through public static fields that callers poll. Each job can run on its own
 * thread (DownLoad, StartDecompress), or it can only be registered (DownLoadEx, StartDecompressEx)
 * so that a long-lived worker started by StartDownThreader or StartDecompressThreader picks it up.
 * The current WebLoader and RarCompress live in static fields. While one of them is set, new
 * requests are refused, so Stop or StopDecompress must be called before the next job. Loader and
 * archive callbacks write status, sizes and errors back into the shared fields.
 */
using UnityEngine;
using System;
using Core;
using System.Threading;

public class DownLoadFile
{
    private static WebLoader _loader;
    public static string downError = string.Empty;
    public static int totalSize = 0;
    public static int curDownSize = 0;
    /// <summary>
    /// Values set in this class: 0 after Stop, 1 once a download starts, 2 when the loader reports
    /// a finished load, 3 when it reports completion without finishing, and 4 after an error.
    /// </summary>
    public static int downStatus = 0;

    /// <summary>
    /// lockDownLoad guards the handoff of _loader to the shared download thread, and lockDecompress
    /// does the same for rar.
    /// </summary>
    private static object lockDownLoad = new object();
    private static object lockDecompress = new object();

    private static string _curDownUrl;
    private static string _curSavePath;

    private static Thread _downThreader;
    private static bool isDownLoadRun = false;

    /// <summary>
    /// Returns false while an earlier loader is still held, even one that has finished, because
    /// only Stop clears _loader. Otherwise it starts a dedicated background thread that runs the
    /// loader, and sleep is passed on as the loader's readSleep.
    /// </summary>
    public static bool DownLoad(string url, string path, int sleep)
    {

        if (_loader != null) return false;
        _curDownUrl = url;
        _curSavePath = path;
        downStatus = 1;
        _loader = new WebLoader();
        _loader.OnUpdateError = _OnError;
        _loader.OnUpdateProcess = SetProgressPercent;
        _loader.readSleep = sleep;
        _loader.LoadAssets(url, path, _OnComplete, 1024, 30, true);
        Thread t = new Thread(_loader.ThreadRun);
        t.IsBackground = true;
        t.Start();
        return true;
    }

    /// <summary>
    /// Uses the same setup as DownLoad but starts no thread. The loader is published under
    /// lockDownLoad and runs only if StartDownThreader's worker is running.
    /// </summary>
    public static bool DownLoadEx(string url, string path, int sleep)
    {

        if (_loader != null) return false;
        _curDownUrl = url;
        _curSavePath = path;
        downStatus = 1;
        lock (lockDownLoad)
        {
            _loader = new WebLoader();
            _loader.OnUpdateError = _OnError;
            _loader.OnUpdateProcess = SetProgressPercent;
            _loader.readSleep = sleep;
            _loader.LoadAssets(url, path, _OnComplete, 1024, 30, false);
        }
        return true;
    }

    /// <summary>
    /// The old thread exits after its current pass, even if StartDownThreader runs again before
    /// that. Nulling the reference lets StartDownThreader create a fresh thread even while the old
    /// one is still finishing.
    /// </summary>
    public static void StopDownThreader()
    {
        isDownLoadRun = false;
        _downThreader = null;
    }

    public static void StartDownThreader()
    {
        isDownLoadRun = true;
        if (_downThreader == null)
        {
            _downThreader = new Thread(_DownLoadRun);
            _downThreader.IsBackground = true;
            _downThreader.Start();
        }

    }

    /// <summary>
    /// Copying _loader to a local under the lock lets this pass keep one loader even if Stop clears
    /// the field in the meantime.
    /// </summary>
    static void _DownLoadRun()
    {
        while (isDownLoadRun && _downThreader == Thread.CurrentThread)
        {
            WebLoader loader = null;
            lock (lockDownLoad)
            {
                if (_loader != null)
                {
                    loader = _loader;
                }
            }
            if (loader != null)
            {
                loader.StartLoad();
                Thread.Sleep(10);
                loader.ThreadRun();
            }
            Thread.Sleep(2);
        }
    }

    /// <summary>
    /// Resets status and error even when no loader exists. Clear runs on the loader before the
    /// field is released, and a worker that already copied the reference keeps it for its current
    /// pass.
    /// </summary>
    public static void Stop()
    {
        downStatus = 0;
        downError = string.Empty;
        if (_loader != null)
        {
            _loader.Clear();
            lock (lockDownLoad)
            {
                _loader = null;
            }
        }
    }

    /// <summary>
    /// Does nothing when no download is registered.
    /// </summary>
    public static void Pause(bool flag)
    {
        if (_loader != null) _loader.Pause(flag);
    }

    public static string CurDownUrl()
    {
        return _curDownUrl;
    }

    public static string CurSavePath()
    {
        return _curSavePath;
    }



    static void _OnComplete(bool finish)
    {
        if (finish)
        {
            downStatus = 2;
        }
        else
        {
            downStatus = 3;
        }
    }

    static void _OnError(string error)
    {
        downStatus = 4;
        downError = error;
    }

    /// <summary>
    /// Called by the loader, and both values are overwritten each time, so a caller gets the
    /// progress ratio as curDownSize divided by totalSize.
    /// </summary>
    private static void SetProgressPercent(int processSize, int fileSize)
    {
        totalSize = fileSize;
        curDownSize = processSize;
    }


    public static string curCompressFilePath = string.Empty;
    public static string decompressError = string.Empty; //详细错误信息
    public static int decompressSize = 0;
    public static int compressFileSize = 0;

    private static int _sleep = 10;

    private static bool _isOverWrite = true;


    /// <returns>0 success ,1 有正在解压的rar  2 文件大小</returns>
    public static int StartDecompress(string path, string toPath, int sleep = 10, int minLength = 0, bool isOverWrite = true)
    {
        // Returns 1 while rar is set, which stays true until StopDecompress. A file whose size is
        // at most minLength returns 2, so with the default of 0 an empty file is rejected.
        if (rar != null)
        { //表示上次任务还没完成
            return 1;
        }
        long compressLength = FileTool.GetFileSize(path);
        if (compressLength <= minLength)
        {
            return 2;
        }
        // Progress and error fields are reset before the new job starts, so values from the last
        // job are not read as this one's.
        decompressSize = 0;
        compressFileSize = 0;
        decompressError = string.Empty;
        curCompressFilePath = path;

        // These statics are read by _Decompress on whichever thread runs it, so they must be set
        // before rar is published.
        _rarFile = path;
        _toPath = toPath;
        _sleep = sleep;
        _isOverWrite = isOverWrite;

        rar = new RarCompress();
        Thread t = new Thread(_Decompress);
        t.IsBackground = true;
        t.Start();
        return 0;

    }

    /// <summary>
    /// Makes the same checks and returns the same codes as StartDecompress but starts no thread.
    /// The archive is published under lockDecompress for the worker started by
    /// StartDecompressThreader.
    /// </summary>
    public static int StartDecompressEx(string path, string toPath, int sleep = 10, int minLength = 0, bool isOverWrite = true)
    {
        if (rar != null)
        { //表示上次任务还没完成
            return 1;
        }

        long compressLength = FileTool.GetFileSize(path);
        if (compressLength <= minLength)
        {
            return 2;
        }
        decompressSize = 0;
        compressFileSize = 0;
        decompressError = string.Empty;
        curCompressFilePath = path;

        _rarFile = path;
        _toPath = toPath;
        _sleep = sleep;
        _isOverWrite = isOverWrite;
        lock (lockDecompress)
        {
            rar = new RarCompress();
        }
        return 0;
    }

    private static Thread _decompressThreader;
    private static bool isDecompressRun = false;
    /// <summary>
    /// As with StopDownThreader, the old thread exits at its next loop check because the reference
    /// no longer matches it.
    /// </summary>
    public static void StopDecompressThreader()
    {
        isDecompressRun = false;
        _decompressThreader = null;
    }
    public static void StartDecompressThreader()
    {
        isDecompressRun = true;
        if (_decompressThreader == null)
        {
            _decompressThreader = new Thread(_DecompressThreaderRun);
            _decompressThreader.IsBackground = true;
            _decompressThreader.Start();
        }
    }

    static void _DecompressThreaderRun()
    {
        while (isDecompressRun && _decompressThreader == Thread.CurrentThread)
        {
            _Decompress();
            Thread.Sleep(2);
        }
    }

    static string _rarFile;
    static string _toPath;
    static RarCompress rar;
    /// <summary>
    /// Runs one extraction with _rarFile, _toPath, _sleep and _isOverWrite as last set by a start
    /// call, and does nothing when no archive is registered.
    /// </summary>
    private static void _Decompress()
    {
        RarCompress rarTmp = null;
        lock (lockDecompress)
        {
            if (rar != null)
            {
                rarTmp = rar;
            }
        }
        if (rarTmp != null)
        {
            try
            {
                rarTmp.DeCompress(_rarFile, _toPath, _DecompressProgress, _sleep, _isOverWrite);
            }
            catch (Exception e)
            {
                // Only the message is kept; the caller must poll decompressError to see the
                // failure. The archive counts as done, so the shared thread does not unpack it
                // again on its next pass.
                decompressError = e.Message;
                rarTmp.isDone = true;
            }
        }
    }

    //停止解压
    public static void StopDecompress()
    {
        // Stop runs on the archive before the field is cleared, and clearing it lets the start
        // methods accept a new job.
        if (rar != null)
        {
            rar.Stop();
            lock (lockDecompress)
            {
                rar = null;
            }
        }
    }

    private static void _DecompressProgress(int processSize, int fileSize)
    {
        compressFileSize = fileSize;
        decompressSize = processSize;
    }

    public static string GetLocalAssetPath()
    {
        return AssetConst.localCacheURI;
    }
}
