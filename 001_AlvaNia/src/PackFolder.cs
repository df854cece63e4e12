/*
 * Packs every file under a folder into one binary package and restores it, with per-entry
 * compression supplied by the caller as an optional function. The package starts with a
 * compression flag and a file count. One record per file follows: its path relative to the packed
 * folder, the stored byte length, the stored bytes and, when the flag is set, the original length.
 * Pack, Pack2 and Pack3 write this layout, and Unpack, Unpack2 and Unpack3 read it back field by
 * field in the same order. Pack3 and Unpack3 also wrap the whole package in a single-entry zip
 * through ZIPHelper, and every unpack method checks each target path with EnsureInsideFolder
 * before creating folders or writing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// 文件目录打包 unpackage
/// </summary>
public class PackFolder
{
    /// <summary>
    /// 文件目录打包反打包工具
    /// 1.指定目录路径
    /// 2.获取文件目录下的所有指定类型的文件
    /// 3.加载文件目录下的所有指定类型文件，然后打包到一个自定义文件中（压缩包）
    /// 4.反打包还原
    /// 打包原数据：
    /// 1.压缩状态
    /// 2.文件数量
    /// 3.文件的路径长度
    /// 4.文件的数据长度
    /// 5.文件路径信息
    /// 6.文件数据
    /// 7.如果文件压缩状态，则写入未压缩的数据大小
    /// </summary>
    public static int Pack(string folderpath, string upkfilepath, string[] excludes, Func<byte[], byte[]> compressFunc = null)
    {
        Print("Pack:folderpath={0},upkfilepath={1},excludes={2}", folderpath, upkfilepath, excludes != null ? string.Join(",", excludes) : "null");

        // Both paths use the platform separator from here on, so the folder prefix matches the
        // paths Directory.GetFiles returns and can be stripped from them below.
        folderpath = folderpath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        upkfilepath = upkfilepath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

        // The package's parent folder is created first, because FileMode.Create creates the file
        // but not any missing folders.
        var diskDir = System.IO.Path.GetDirectoryName(upkfilepath);
        if (!System.IO.Directory.Exists(diskDir))
        {
            System.IO.Directory.CreateDirectory(diskDir);
        }
        // Files are collected from every subfolder, and the pattern matches every name.
        string[] filepaths = Directory.GetFiles(folderpath, "*.*", SearchOption.AllDirectories);
        int filecount = filepaths.Length;
        // Excludes are compared with Path.GetExtension, which keeps the dot, by exact
        // case-sensitive match: ".meta" removes "a.meta", while "meta" or ".META" would not match
        // it.
        if (excludes != null && excludes.Length > 0)
        {
            var fList = new List<string>();
            for (int i = 0; i < filecount; i++)
            {
                var fpath = filepaths[i];
                var ext = Path.GetExtension(fpath);
                if (Array.IndexOf(excludes, ext) != -1)
                {
                    continue;
                }
                fList.Add(fpath);
            }
            filepaths = fList.ToArray();
            filecount = filepaths.Length;
        }
        // With nothing left to pack the method returns 0 before the package file is opened, so no
        // package is written.
        if (filecount == 0) { return 0; }

        using (var upkStream = new FileStream(upkfilepath, FileMode.Create))
        {
            using (var upkWriter = new BinaryWriter(upkStream))
            {
                // size totals stored bytes and sources_size totals original bytes; both are only
                // logged.
                int sources_size = 0;
                int size = 0;
                string filepath = null;
                bool iscompress = compressFunc != null;
                // Header: the flag tells the reader whether each record carries a trailing
                // original length, and the count fixes how many records follow.
                upkWriter.Write(iscompress);
                upkWriter.Write(filecount);
                for (int i = 0; i < filecount; i++)
                {
                    filepath = filepaths[i];
                    string filepath2 = filepath.Replace(folderpath, string.Empty);
                    // BinaryWriter writes the string as UTF-8 preceded by its byte length as a
                    // 7-bit encoded integer, which BinaryReader.ReadString reads back.
                    upkWriter.Write(filepath2);
                    var fileByte = File.ReadAllBytes(filepath);
                    int sources_length = fileByte.Length;
                    if (iscompress)
                    {
                        // compressFunc receives the whole file and returns the bytes to store; the
                        // returned array's length is what gets recorded, so it may be any size.
                        fileByte = compressFunc(fileByte);
                    }
                    int length = fileByte.Length;
                    upkWriter.Write(length);
                    upkWriter.Write(fileByte);
                    if (iscompress)
                    {
                        // The original length follows the data rather than preceding it, so
                        // readers must read the stored bytes before this field.
                        upkWriter.Write(sources_length);
                    }
                    size += length;
                    sources_size += sources_length;
                    upkStream.Flush();
                    upkWriter.Flush();
                }
                // The returned size is the package's length on disk, cast to int, including the
                // header, names and length fields.
                int diskSize = (int)upkStream.Length;
                Print("Pack sources size={0},files size={1},upk size={2},count={3}", sources_size, size, diskSize, filecount);
                System.GC.Collect();
                return diskSize;
            }
        }
    }
    /// <summary>
    /// 解包
    /// </summary>
    /// <param name="upkfilepath">需要解包的包路径</param>
    /// <param name="outputpath">解包后的出目录</param>
    /// <param name="progress">解包进度的回调</param>
    /// <param name="deCompressFunc">解压缩的函数处理</param>
    /// <param name="filepaths">解包后的文件路径集合</param>
    /// <param name="isOver">是否覆盖已存在的文件</param>
    public static void Unpack(string upkfilepath, string outputpath, Action<int, int> progress, Action<byte[], int, byte[]> deCompressFunc, List<string> filepaths = null, bool isOver = true, bool sleep = false)
    {
        // Reads the layout written by Pack and writes each record to outputpath followed by its
        // stored name. The decompress callback gets the stored bytes, the original length and a
        // shared buffer, and must place that many bytes at the start of the buffer; only those
        // bytes are written out.
        Print("Unpack:upkfilepath={0},outputpath={1},deCompressFunc={2}", upkfilepath, outputpath, deCompressFunc);

        outputpath = outputpath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        upkfilepath = upkfilepath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        using (var upk = File.OpenRead(upkfilepath))
        {
            using (BinaryReader upkReader = new BinaryReader(upk))
            {
                string filepath = null;
                int size = 0;
                // One buffer is reused across entries; it starts at 5 MB and is only ever replaced
                // by a larger one.
                var deCompressBuff = new byte[5 * 1024 * 1024];
                int sources_size = 0;
                int totalreadchars = 0;
                string tempformat = "{0}{1}";
                // The package length, cast to int, is the total passed to the progress callback.
                int upkSize = (int)upk.Length;
                // Fields are read in the exact order Pack wrote them; a mismatch would shift every
                // later read.
                bool iscompress = upkReader.ReadBoolean();
                int filescount = upkReader.ReadInt32();
                for (int fileindex = 0; fileindex < filescount; fileindex++)
                {
                    filepath = upkReader.ReadString();
                    if (filepaths != null)
                    {
                        // Names are added as stored, relative and with the packed folder's
                        // separators, including entries later skipped because of isOver.
                        filepaths.Add(filepath);
                    }
                    size = upkReader.ReadInt32();
                    int sources_length = 0;
                    // The stored bytes are read before anything else is decided, which also moves
                    // the reader past the record when the file is skipped.
                    byte[] bytes = upkReader.ReadBytes(size);
                    string outfile = string.Format(tempformat,outputpath, filepath);
                    outfile = outfile.Replace("\\", "/");
                    // Throws IOException when the name resolves outside outputpath, for example
                    // through ".." segments; files written for earlier records stay on disk.
                    EnsureInsideFolder(outputpath, outfile);
                    string diskPath = Path.GetDirectoryName(outfile);
                    if (!System.IO.Directory.Exists(diskPath))
                    {
                        System.IO.Directory.CreateDirectory(diskPath);
                    }
                    if (iscompress)
                    {
                        sources_length = upkReader.ReadInt32();
                    }
                    // With isOver false an existing file is left untouched, but the record has
                    // already been consumed.
                    if (isOver || !File.Exists(outfile))
                    {
                        // If the package is compressed but no callback is given, the compressed
                        // bytes are written as they are.
                        if (iscompress && deCompressFunc != null)
                        {
                            if (deCompressBuff.Length < sources_length)
                            {
                                // The buffer grows with 512000 bytes of headroom, so slightly
                                // larger later entries reuse it; a 6,000,000-byte entry makes a
                                // 6,512,000-byte buffer.
                                deCompressBuff = new byte[sources_length + 512000];
                            }
                            deCompressFunc(bytes, sources_length, deCompressBuff);
                            using (var sStream = new FileStream(outfile, FileMode.Create))
                            {
                                // Only the first sources_length bytes are written, since the
                                // buffer may be larger and still hold bytes from earlier entries.
                                sStream.Write(deCompressBuff, 0, sources_length);
                            }
                        }
                        else
                        {
                            File.WriteAllBytes(outfile, bytes);
                        }
                    }
                    // sources_length stays 0 in uncompressed packages, so this collection only
                    // runs after compressed entries of at least 5 MB.
                    if (sources_length >= 5 * 1024 * 1024)
                    {
                        bytes = null;
                        System.GC.Collect();
                    }
                    if (progress != null)
                    {
                        // Progress is reported before this entry's size is added and counts stored
                        // data bytes only, not names or length fields: entries of 100 and 200
                        // bytes in an N-byte package report (0, N), (100, N) and then the final
                        // (N, N).
                        progress(totalreadchars, upkSize);
                    }
                    totalreadchars += size;
                    sources_size += sources_length;
                    if (sleep)
                    {
                        // When sleep is set, each entry is followed by a 1 ms pause.
                        Thread.Sleep(1);
                    }
                }
                if (progress != null)
                {
                    // The final report passes the package length as both values, regardless of how
                    // many bytes were counted.
                    progress(upkSize, upkSize);
                }
                Print("Unpack upk size={0},extra size={1}", totalreadchars, sources_size);
                deCompressBuff = null;
                System.GC.Collect();
            }
        }
    }

    /// <summary>
    /// Writes the same layout as Pack; unlike Pack it does not create the package's folder, so that
    /// folder must already exist, and compressFunc has no default.
    /// </summary>
    public static int Pack2(string folderpath, string upkfilepath, string[] excludes, Func<byte[], byte[]> compressFunc)
    {
        Print("Pack:folderpath={0},upkfilepath={1},excludes={2}", folderpath, upkfilepath, excludes != null ? string.Join(",", excludes) : "null");

        folderpath = folderpath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        upkfilepath = upkfilepath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

        string[] filepaths = Directory.GetFiles(folderpath, "*.*", SearchOption.AllDirectories);
        int filecount = filepaths.Length;
        if (excludes != null && excludes.Length > 0)
        {
            var fList = new List<string>();
            for (int i = 0; i < filecount; i++)
            {
                var fpath = filepaths[i];
                var ext = Path.GetExtension(fpath);
                if (Array.IndexOf(excludes, ext) != -1)
                {
                    continue;
                }
                fList.Add(fpath);
            }
            filepaths = fList.ToArray();
            filecount = filepaths.Length;
        }
        if (filecount == 0) { return 0; }

        using (var upkStream = new FileStream(upkfilepath, FileMode.Create))
        {
            using (var upkWriter = new BinaryWriter(upkStream))
            {
                int sources_size = 0;
                int size = 0;
                string filepath = null;
                bool iscompress = compressFunc != null;
                upkWriter.Write(iscompress);
                upkWriter.Write(filecount);
                for (int i = 0; i < filecount; i++)
                {
                    filepath = filepaths[i];
                    string filepath2 = filepath.Replace(folderpath, string.Empty);
                    upkWriter.Write(filepath2);
                    var fileByte = File.ReadAllBytes(filepath);
                    int sources_length = fileByte.Length;
                    if (iscompress)
                    {
                        fileByte = compressFunc(fileByte);
                    }
                    int length = fileByte.Length;
                    upkWriter.Write(length);
                    upkWriter.Write(fileByte);
                    if (iscompress)
                    {
                        upkWriter.Write(sources_length);
                    }
                    size += length;
                    sources_size += sources_length;
                    upkStream.Flush();
                    upkWriter.Flush();
                }
                int diskSize = (int)upkStream.Length;
                Print("Pack sources size={0},files size={1},upk size={2},count={3}", sources_size, size, diskSize, filecount);
                System.GC.Collect();
                return diskSize;
            }
        }
    }
    /// <summary>
    /// Reads the Pack layout like Unpack, but hands each record's stored bytes and target path to
    /// deCompressFunc, which then has to create the file itself. The callback is used whether or
    /// not the package's compression flag is set; without it the stored bytes are written
    /// unchanged.
    /// </summary>
    public static void Unpack2(string upkfilepath, string outputpath, Action<int, int> progress, Action<byte[], string> deCompressFunc, List<string> filepaths = null, bool isOver = true)
    {
        Print("Unpack2:upkfilepath={0},outputpath={1},deCompressFunc={2}", upkfilepath, outputpath, deCompressFunc);

        outputpath = outputpath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        upkfilepath = upkfilepath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        string filepath = null;
        int size = 0;
        using (var upk = File.OpenRead(upkfilepath))
        {
            using (BinaryReader upkReader = new BinaryReader(upk))
            {
                int upkSize = (int)upk.Length;
                int totalreadchars = 0;
                int sources_size = 0;
                bool iscompress = upkReader.ReadBoolean();
                int filescount = upkReader.ReadInt32();
                for (int fileindex = 0; fileindex < filescount; fileindex++)
                {
                    filepath = upkReader.ReadString();
                    if (filepaths != null)
                    {
                        filepaths.Add(filepath);
                    }
                    size = upkReader.ReadInt32();
                    var fileBytes = upkReader.ReadBytes(size);
                    string outfile = outputpath + filepath;
                    outfile = outfile.Replace("\\", "/");
                    EnsureInsideFolder(outputpath, outfile);
                    string diskPath = Path.GetDirectoryName(outfile);
                    if (!System.IO.Directory.Exists(diskPath))
                    {
                        System.IO.Directory.CreateDirectory(diskPath);
                    }
                    int sources_length = 0;
                    if (iscompress)
                    {
                        // The original length is read to keep the reader aligned and for the size
                        // log; it is not passed to the callback.
                        sources_length = upkReader.ReadInt32();
                    }
                    if (isOver || !File.Exists(outfile))
                    {
                        if (deCompressFunc != null)
                        {
                            deCompressFunc(fileBytes, outfile);
                        }
                        else
                        {
                            File.WriteAllBytes(outfile, fileBytes);
                        }
                    }
                    // Logs the name and collects after any entry whose original size is at least 5
                    // MB; uncompressed packages leave sources_length at 0.
                    if (sources_length >= 5 * 1024 * 1024)
                    {
                        fileBytes = null;
                        Print("Unpack2 max file={0},extra size={1}", filepath, sources_length);
                        System.GC.Collect();
                    }
                    if (progress != null)
                    {
                        progress(totalreadchars, upkSize);
                    }
                    totalreadchars += size;
                    sources_size += sources_length;
                }
                if (progress != null)
                {
                    progress(upkSize, upkSize);
                }
                Print("Unpack2 upk size={0},extra size={1}", totalreadchars, sources_size);
                System.GC.Collect();
            }
        }
    }

    /// <summary>
    /// Formats the message with string.Format and sends it to the Unity console.
    /// </summary>
    static void Print(string format, params object[] args)
    {
        Debug.Log(string.Format(format, args));
    }

    /// <summary>
    /// Throws IOException unless path resolves to a location under baseDir; a null or empty baseDir
    /// means the current working folder. Both are made absolute with Path.GetFullPath, which also
    /// collapses ".." segments, before the prefix test.
    /// </summary>
    private static void EnsureInsideFolder(string baseDir, string path)
    {
        string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
        // A trailing separator is added so a sibling with the same prefix fails: root /data/out/
        // rejects /data/output/a, which a bare /data/out prefix would accept.
        char last = root[root.Length - 1];
        if (last != Path.DirectorySeparatorChar && last != Path.AltDirectorySeparatorChar)
        {
            root += Path.DirectorySeparatorChar;
        }
        string full = Path.GetFullPath(path);
        // The comparison is ordinal, so casing must match exactly.
        if (!full.StartsWith(root, StringComparison.Ordinal))
        {
            throw new IOException("Entry path is outside the output folder: " + path);
        }
    }

    /// <summary>
    /// 先生成未压缩文件，再进行zip压缩
    /// </summary>
    public static int Pack3(string folderpath, string upkfilepath, string[] excludes, Func<byte[], byte[]> compressFunc = null)
    {
        // Builds the Pack layout in a temporary file next to the target, zips that file into
        // upkfilepath, deletes the temporary file and returns the zip's size.
        Print("Pack:folderpath={0},upkfilepath={1},excludes={2}", folderpath, upkfilepath, excludes != null ? string.Join(",", excludes) : "null");

        folderpath = folderpath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        upkfilepath = upkfilepath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

        // The temporary name is the package path with "old" appended, the same name Unpack3 unzips
        // into.
        var tempfilepath = upkfilepath + "old";
        var diskDir = System.IO.Path.GetDirectoryName(upkfilepath);
        if (!System.IO.Directory.Exists(diskDir))
        {
            System.IO.Directory.CreateDirectory(diskDir);
        }
        string[] filepaths = Directory.GetFiles(folderpath, "*.*", SearchOption.AllDirectories);
        int filecount = filepaths.Length;
        if (excludes != null && excludes.Length > 0)
        {
            var fList = new List<string>();
            for (int i = 0; i < filecount; i++)
            {
                var fpath = filepaths[i];
                var ext = Path.GetExtension(fpath);
                if (Array.IndexOf(excludes, ext) != -1)
                {
                    continue;
                }
                fList.Add(fpath);
            }
            filepaths = fList.ToArray();
            filecount = filepaths.Length;
        }
        if (filecount == 0) { return 0; }

        using (var upkStream = new FileStream(tempfilepath, FileMode.Create))
        {
            using (var upkWriter = new BinaryWriter(upkStream))
            {
                int sources_size = 0;
                int size = 0;
                string filepath = null;
                bool iscompress = compressFunc != null;
                upkWriter.Write(iscompress);
                upkWriter.Write(filecount);
                for (int i = 0; i < filecount; i++)
                {
                    filepath = filepaths[i];
                    string filepath2 = filepath.Replace(folderpath, string.Empty);
                    upkWriter.Write(filepath2);
                    var fileByte = File.ReadAllBytes(filepath);
                    int sources_length = fileByte.Length;
                    if (iscompress)
                    {
                        fileByte = compressFunc(fileByte);
                    }
                    int length = fileByte.Length;
                    upkWriter.Write(length);
                    upkWriter.Write(fileByte);
                    if (iscompress)
                    {
                        upkWriter.Write(sources_length);
                    }
                    size += length;
                    sources_size += sources_length;
                    upkStream.Flush();
                    upkWriter.Flush();
                }
                int diskSize = (int)upkStream.Length;
                Print("Pack sources size={0},files size={1},upk size={2},count={3}", sources_size, size, diskSize, filecount);
                System.GC.Collect();
            }
        }
        // ZIPHelper.Compress returns the size of its input, so size2 is replaced below by the
        // zip's own length.
        int size2 = (int)ZIPHelper.Compress(tempfilepath, upkfilepath);
        Core.FileTool.DeleteFile(tempfilepath);
        // The whole zip is read into memory only to take its length.
        var fileByte2 = File.ReadAllBytes(upkfilepath);
        size2 = fileByte2.Length;
        return size2;
    }
    /// <summary>
    /// 解包
    /// 先把zip解压，再按照正常，解包后删除中间的文件
    /// </summary>
    /// <param name="upkfilepath">需要解包的包路径</param>
    /// <param name="outputpath">解包后的出目录</param>
    /// <param name="progress">解包进度的回调</param>
    /// <param name="deCompressFunc">解压缩的函数处理</param>
    /// <param name="filepaths">解包后的文件路径集合</param>
    /// <param name="isOver">是否覆盖已存在的文件</param>
    public static void Unpack3(string upkfilepath, string outputpath, Action<int, int> progress, Action<byte[], int, byte[]> deCompressFunc, List<string> filepaths = null, bool isOver = true, bool sleep = false)
    {
        // Unzips the single entry of upkfilepath into the package path plus "old", then reads that
        // file exactly as Unpack reads a package.
        Print("Unpack:upkfilepath={0},outputpath={1},deCompressFunc={2}", upkfilepath, outputpath, deCompressFunc);

        outputpath = outputpath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        upkfilepath = upkfilepath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        var tempfilepath = upkfilepath + "old";
        // FileMode.Create inside DeCompress replaces any file already at the temporary path.
        ZIPHelper.DeCompress(upkfilepath, tempfilepath);
        using (var upk = File.OpenRead(tempfilepath))
        {
            using (BinaryReader upkReader = new BinaryReader(upk))
            {
                string filepath = null;
                int size = 0;
                var deCompressBuff = new byte[5 * 1024 * 1024];
                int sources_size = 0;
                int totalreadchars = 0;
                string tempformat = "{0}{1}";
                int upkSize = (int)upk.Length;
                bool iscompress = upkReader.ReadBoolean();
                int filescount = upkReader.ReadInt32();
                for (int fileindex = 0; fileindex < filescount; fileindex++)
                {
                    filepath = upkReader.ReadString();
                    if (filepaths != null)
                    {
                        filepaths.Add(filepath);
                    }
                    size = upkReader.ReadInt32();
                    int sources_length = 0;
                    byte[] bytes = upkReader.ReadBytes(size);
                    string outfile = string.Format(tempformat, outputpath, filepath);
                    outfile = outfile.Replace("\\", "/");
                    EnsureInsideFolder(outputpath, outfile);
                    string diskPath = Path.GetDirectoryName(outfile);
                    if (!System.IO.Directory.Exists(diskPath))
                    {
                        System.IO.Directory.CreateDirectory(diskPath);
                    }
                    if (iscompress)
                    {
                        sources_length = upkReader.ReadInt32();
                    }
                    if (isOver || !File.Exists(outfile))
                    {
                        if (iscompress && deCompressFunc != null)
                        {
                            // The buffer is reused and grown as in Unpack.
                            if (deCompressBuff.Length < sources_length)
                            {
                                deCompressBuff = new byte[sources_length + 512000];
                            }
                            deCompressFunc(bytes, sources_length, deCompressBuff);
                            using (var sStream = new FileStream(outfile, FileMode.Create))
                            {
                                sStream.Write(deCompressBuff, 0, sources_length);
                            }
                        }
                        else
                        {
                            File.WriteAllBytes(outfile, bytes);
                        }
                    }
                    if (sources_length >= 5 * 1024 * 1024)
                    {
                        bytes = null;
                        System.GC.Collect();
                    }
                    if (progress != null)
                    {
                        progress(totalreadchars, upkSize);
                    }
                    totalreadchars += size;
                    sources_size += sources_length;
                    if (sleep)
                    {
                        Thread.Sleep(1);
                    }
                }
                if (progress != null)
                {
                    progress(upkSize, upkSize);
                }
                Print("Unpack upk size={0},extra size={1}", totalreadchars, sources_size);
                deCompressBuff = null;
                System.GC.Collect();
            }
        }
        // Deleted once closed, after every entry has been written; an exception earlier leaves the
        // intermediate file in place.
        Core.FileTool.DeleteFile(tempfilepath);
    }
}
