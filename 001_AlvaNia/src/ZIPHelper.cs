/*
 * Wraps SharpZipLib for two uses: storing one stream as a single zip entry and reading back the
 * first entry, in file, byte-array and mixed forms, and zipping or unzipping a folder tree with
 * one entry per file. The single-entry helpers all funnel into the private stream Compress and
 * DeCompress, which copy in BufferSize blocks at CompressionLevel. ZipDecompress checks each
 * entry's path with EnsureInsideFolder before creating anything for it.
 */
using UnityEngine;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// zip压缩解压
/// </summary>
public class ZIPHelper
{
    /// <summary>
    /// 4 KB block size used by every copy loop.
    /// </summary>
    public const int BufferSize = 1024 * 4;
    /// <summary>
    /// 9 is SharpZipLib's strongest deflate level.
    /// </summary>
    public const int CompressionLevel = 9;

    #region 文件压缩解压处理
    /// <summary>
    /// 失败抛出异常
    /// </summary>
    public static long Compress(string inpath, string outpath)
    {
        // Returns the input file's length, not the size of the zip written.
        long size = 0;
        using (var inFS = new FileStream(inpath, FileMode.Open))
        {
            size = inFS.Length;
            using (var outFS = new FileStream(outpath, FileMode.Create))
            {
                Compress(inFS, outFS);
            }
        }
        return size;
    }
    /// <summary>
    /// Writes the first entry of the zip at inpath to outpath, replacing any existing file.
    /// </summary>
    public static void DeCompress(string inpath, string outpath)
    {
        using (var inFS = new FileStream(inpath, FileMode.Open))
        {
            using (var outFS = new FileStream(outpath, FileMode.Create))
            {
                DeCompress(inFS, outFS);
            }
        }
    }
    /// <summary>
    /// 失败抛出异常
    /// </summary>
    private static void Compress(Stream inputFS, Stream outputFS)
    {
        using (var outputStream = new ZipOutputStream(outputFS))
        {
            outputStream.SetLevel(CompressionLevel);
            int bufferSize = BufferSize;
            var buffer = new byte[bufferSize];
            // Every stream compressed here becomes one entry with this fixed name; DeCompress
            // reads the first entry without checking its name.
            var zip = new ZipEntry("___");
            outputStream.PutNextEntry(zip);
            // bufferSize is reassigned from each Read, so only the bytes actually read are
            // written.
            while ((bufferSize = inputFS.Read(buffer, 0, bufferSize)) > 0)
            {
                outputStream.Write(buffer, 0, bufferSize);
            }
            outputStream.Flush();
        }
    }
    /// <summary>
    /// 失败抛出异常
    /// </summary>
    private static void DeCompress(Stream inputFS, Stream outputFS)
    {
        using (var inputStream = new ZipInputStream(inputFS))
        {
            int bufferSize = BufferSize;
            var buffer = new byte[bufferSize];
            // Only the first entry is read; any later entries are ignored.
            var zip = inputStream.GetNextEntry();
            while ((bufferSize = inputStream.Read(buffer, 0, bufferSize)) > 0)
            {
                outputFS.Write(buffer, 0, bufferSize);
            }
            outputFS.Flush();
        }
    }
    #endregion

    #region 内存压缩解压处理
    public static byte[] Compress(byte[] inData)
    {
        byte[] data = null;
        using (var inStream = new MemoryStream(inData))
        {
            using (var outStream = new MemoryStream())
            {
                Compress(inStream, outStream);
                data = outStream.ToArray();
            }
        }
        return data;
    }
    /// <summary>
    /// The output MemoryStream wraps a fixed array of sourcesSize bytes and cannot grow: more data
    /// makes the write throw NotSupportedException, and less leaves zero bytes at the end.
    /// </summary>
    public static byte[] DeCompress(byte[] inData, int sourcesSize)
    {
        byte[] data = new byte[sourcesSize];
        using (var inStream = new MemoryStream(inData))
        {
            using (var outStream = new MemoryStream(data))
            {
                DeCompress(inStream, outStream);
            }
        }
        return data;
    }

    public static byte[] Compress(string inpath)
    {
        byte[] data = null;
        using (var inStream = new FileStream(inpath, FileMode.Open))
        {
            using (var outStream = new MemoryStream(1024))
            {
                Compress(inStream, outStream);
                data = outStream.ToArray();
            }
        }
        return data;
    }
    public static void DeCompress(byte[] inData, string outpath)
    {
        using (var inStream = new MemoryStream(inData))
        {
            using (var outStream = new FileStream(outpath, FileMode.Create))
            {
                DeCompress(inStream, outStream);
            }
        }
    }
    #endregion
    /// <summary>
    /// 支持对每个文件的属性操作
    /// </summary>
    public static void ZipCompress(string dir, string toFileName, string searchPattern, int CompressionLevel)
    {
        // searchPattern selects files in all subfolders; the CompressionLevel parameter, not the
        // constant, sets the level here.
        DirectoryInfo di = new DirectoryInfo(dir);
        FileInfo[] fis = di.GetFiles(searchPattern, SearchOption.AllDirectories);

        NGUIDebug.Log(dir + "___" + fis.Length + ":" + System.IO.Path.DirectorySeparatorChar + ":" + System.IO.Path.AltDirectorySeparatorChar);
        int bufferSize = BufferSize;
        byte[] buffer = new byte[BufferSize];
        ZipEntry zip = null;
        dir = dir.Replace('/', System.IO.Path.DirectorySeparatorChar);
        using (var outputStream = new ZipOutputStream(File.Create(toFileName)))
        {
            outputStream.SetLevel(CompressionLevel);
            foreach (FileInfo fi in fis)
            {
                using (FileStream inputFS = fi.Open(FileMode.Open, FileAccess.Read))
                {
                    // Entry names are full paths with dir removed: for dir C:\src and file
                    // C:\src\a\b.txt the name is \a\b.txt.
                    zip = new ZipEntry(fi.FullName.Replace(dir, string.Empty));
                    // Each entry is dated with the earlier of the file's creation and last-write
                    // times.
                    zip.DateTime = (fi.CreationTime > fi.LastWriteTime) ? fi.LastWriteTime : fi.CreationTime;
                    outputStream.PutNextEntry(zip);
                    bufferSize = BufferSize;
                    while ((bufferSize = inputFS.Read(buffer, 0, bufferSize)) > 0)
                    {
                        outputStream.Write(buffer, 0, bufferSize);
                    }
                }
            }
            // Finish writes the zip's central directory, which readers use to list entries.
            outputStream.Finish();
        }
    }

    public static void ZipDecompress(string zipFile, string targetPath)
    {
        if (!Directory.Exists(targetPath))
            Directory.CreateDirectory(targetPath);
        string filePath = null;
        string fileDir = null;
        int bufferSize = BufferSize;
        byte[] buffer = new byte[BufferSize];
        ZipEntry zip = null;
        using (var inputStream = new ZipInputStream(File.OpenRead(zipFile)))
        {
            while ((zip = inputStream.GetNextEntry()) != null)
            {
                // Names are appended to targetPath directly, so "out/" and "a.txt" give
                // "out/a.txt", while "out" gives "outa.txt", which EnsureInsideFolder rejects.
                filePath = targetPath + zip.Name;
                EnsureInsideFolder(targetPath, filePath);
                fileDir = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(fileDir))
                {
                    Directory.CreateDirectory(fileDir);
                }
                // A folder entry only needs its folder, made above.
                if (zip.IsDirectory)
                    continue;
                using (var outputStream = new FileStream(filePath, FileMode.Create))
                {
                    while (true)
                    {
                        // Read on a ZipInputStream returns 0 at the end of the current entry,
                        // which ends the copy for this file.
                        bufferSize = inputStream.Read(buffer, 0, buffer.Length);
                        if (bufferSize > 0)
                            outputStream.Write(buffer, 0, bufferSize);
                        else
                            break;
                    }
                    outputStream.Flush();
                }
            }
        }
    }

    /// <summary>
    /// Same check as in PackFolder: both paths are made absolute, the root gets a trailing
    /// separator, and then an ordinal prefix test decides.
    /// </summary>
    private static void EnsureInsideFolder(string baseDir, string path)
    {
        string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
        char last = root[root.Length - 1];
        if (last != Path.DirectorySeparatorChar && last != Path.AltDirectorySeparatorChar)
        {
            root += Path.DirectorySeparatorChar;
        }
        string full = Path.GetFullPath(path);
        if (!full.StartsWith(root, StringComparison.Ordinal))
        {
            throw new IOException("Entry path is outside the output folder: " + path);
        }
    }
}
