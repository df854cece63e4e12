/*
 * Extracts an archive readable by SharpCompress into a folder entry by entry, reporting progress
 * as compressed bytes passed against the archive's file length. While an entry is being written,
 * its target path sits in the static curCompressFile, and IsFileDeCompressing checks that value so
 * other code can tell whether a cached file is still being written. Each instance extracts once:
 * after DeCompress finishes, isDone makes later calls return at once.
 */
using UnityEngine;
using SharpCompress.Common;
using SharpCompress.Reader;
using Core;
using System;
using System.IO;

/// <summary>
/// rar解压
/// </summary>
public class RarCompress
{
    Action<int, int> progressAction;
    public int maxSize = 0;
    public long curSize = 0;
    public string curName = null;
    public string lastName = null;
    bool _isStop = false;
    public bool isDone = false;
    /// <summary>
    /// Static, so one value is shared by all instances; it holds a forward-slash path only while
    /// WriteEntryToDirectory runs.
    /// </summary>
    public static string curCompressFile = null;
    public static bool IsFileDeCompressing(string file)
    {
        if (RarCompress.curCompressFile != null)
        {
            // The candidate is localCacheURI joined with file plus ".unity3d", compared by exact
            // ordinal string equality with the path being written.
            var path = System.IO.Path.Combine(AssetConst.localCacheURI, string.Format("{0}{1}", file, ".unity3d"));
            if (path.Equals(RarCompress.curCompressFile))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 解压
    /// </summary>
    /// <param name="upkfilepath">需要解包的包路径</param>
    /// <param name="outputpath">要输出的目录</param>
    /// <param name="progress">进度回调</param>
    /// <param name="sleep">小于等于0,则不sleep</param>
    /// <param name="filepaths">不为null时,加入解出的文件路径(不含目录)</param>
    public void DeCompress(string upkfilepath, string outputpath, Action<int, int> progress, int sleep = 10, bool isOverWrite = true, System.Collections.Generic.List<string> filepaths = null)
    {
        if (isDone)
        {
            return;
        }

        // ExtractFullPath recreates the entry's folders under outputpath; Overwrite is added only
        // when isOverWrite is set.
        ExtractOptions eOption = ExtractOptions.ExtractFullPath;
        if (isOverWrite)
        {
            eOption |= ExtractOptions.Overwrite;
        }
        curSize = 0;
        _isStop = false;
        progressAction = progress;
        using (var upk = File.OpenRead(upkfilepath))
        {
            // KeepStreamsOpen leaves closing the file stream to the enclosing using block.
            IReader upkReader = ReaderFactory.Open(upk, Options.KeepStreamsOpen);
            maxSize = (int)upk.Length;
            while (upkReader.MoveToNextEntry())
            {
                // Each entry's compressed size is added when the reader reaches it, before the
                // entry is written.
                curSize += (int)upkReader.Entry.CompressedSize;
                if (!upkReader.Entry.IsDirectory)
                {
                    // An entry resolving outside outputpath throws IOException before anything is
                    // written for it.
                    EnsureInsideFolder(outputpath, System.IO.Path.Combine(outputpath, upkReader.Entry.FilePath));
                    string directoryPath = System.IO.Path.GetDirectoryName(upkReader.Entry.FilePath);
                    var outputPath = System.IO.Path.Combine(outputpath, directoryPath);
                    string filename = System.IO.Path.GetFileName(upkReader.Entry.FilePath);
                    curCompressFile = System.IO.Path.Combine(outputPath, filename).Replace("\\", "/");
                    try
                    {
                        upkReader.WriteEntryToDirectory(outputpath, eOption);
                    }
                    finally
                    {
                        // finally clears the marker even when writing the entry throws.
                        curCompressFile = null;
                    }
                    if (filepaths != null)
                    {
                        filepaths.Add(upkReader.Entry.FilePath);
                    }
                    if (sleep > 0)
                    {
                        System.Threading.Thread.Sleep(sleep);
                    }
                }
                else
                {
                }
                if (progressAction != null)
                {
                    if (curSize > maxSize)
                    {
                        curSize--;
                    }
                    if (curSize < 0)
                    {
                        curSize = 0;
                    }
                    progressAction((int)curSize, maxSize);
                }
                // A stop request clears the marker and drops the callback, so the remaining
                // entries are processed without further progress reports.
                if (_isStop)
                {
                    curCompressFile = null;
                    progressAction = null;
                }
            }
            if (progressAction != null)
            {
                progressAction(maxSize, maxSize);
            }
            curCompressFile = null;
            progressAction = null;
            upkReader.Dispose();
            upkReader = null;
        }
        isDone = true;
    }
    public void Stop()
    {
        _isStop = true;
    }

    private static void EnsureInsideFolder(string baseDir, string path)
    {
        string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
        char last = root[root.Length - 1];
        if (last != System.IO.Path.DirectorySeparatorChar && last != System.IO.Path.AltDirectorySeparatorChar)
        {
            root += System.IO.Path.DirectorySeparatorChar;
        }
        string full = System.IO.Path.GetFullPath(path);
        if (!full.StartsWith(root, StringComparison.Ordinal))
        {
            throw new IOException("Entry path is outside the output folder: " + path);
        }
    }

    /// <summary>
    /// Adds the bytes read to curSize only when curName differs from lastName; curName must be set
    /// before this runs, because Equals is called on it.
    /// </summary>
    void Reader_CompressedBytesRead(object sender, CompressedBytesReadEventArgs e)
    {
        if (!this.curName.Equals(this.lastName))
        {
            lastName = curName;
            curSize += (int)e.CompressedBytesRead;
        }
        Logger.Log("???多少？？？" + e.CurrentFilePartCompressedBytesRead + "  ,  " + e.CompressedBytesRead);
        if (progressAction != null)
        {
            progressAction((int)e.CompressedBytesRead, this.maxSize);
        }
    }
}
