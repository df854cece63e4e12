/*
 * Round-trips one source tree through each archive and pack tool, and checks the unpacked copy
 * with Tree, which compares relative paths and SHA1 hashes. The constructor builds that tree under
 * a per-instance temp root and points Player at a persistent folder inside the same root. Dispose
 * stops the background unpacking, clears the static RarCompress and streamingFiles state, resets
 * PlayerLoop and deletes the root. DownLoadFile, RarCompress, Resources and Player all hold static
 * state, so these tests depend on the assembly-level setting that turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using K4os.Compression.LZ4;
using UnityEngine;
using Xunit;

// Job 5: RarCompress and DownLoadFile's unpacking, ZIPHelper, PackFolder, IOSBundleToXXTea, LZ4Helper and
// LZMAHelper on folders made here, and the rules they rest on.
public class ArchiveTests : IDisposable
{
    /// <summary>
    /// The GUID keeps concurrent or leftover runs apart, and keeping every folder under one root
    /// lets Dispose remove everything with a single recursive delete.
    /// </summary>
    readonly string _root = Path.Combine(Path.GetTempPath(), "alvania-archive-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Set in the constructor to src/ holding Lua/Lua.unity3d (300000 random bytes), ui/a.ab
    /// (6-char "panel " × 3000 = 18000 chars), ui/sub/b.ab and ui/a.meta.
    /// </summary>
    readonly string _src;

    public ArchiveTests()
    {
        // PlayerLoop is reset before Setup so no queued frame work from an earlier test runs
        // against this test's folders.
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), Path.Combine(_root, "persistent"), RuntimePlatform.LinuxPlayer);
        _src = Path.Combine(_root, "src");
        Directory.CreateDirectory(Path.Combine(_src, "Lua"));
        Directory.CreateDirectory(Path.Combine(_src, "ui", "sub"));
        byte[] random = new byte[300000];
        new System.Random(5).NextBytes(random);
        File.WriteAllBytes(Path.Combine(_src, "Lua", "Lua.unity3d"), random);
        File.WriteAllText(Path.Combine(_src, "ui", "a.ab"), string.Concat(Enumerable.Repeat("panel ", 3000)));
        File.WriteAllText(Path.Combine(_src, "ui", "sub", "b.ab"), "bbbb");
        // The .meta file gives the excludes and the Tree filter something to drop; archives made
        // with ZipFile.CreateFromDirectory still contain it.
        File.WriteAllText(Path.Combine(_src, "ui", "a.meta"), "meta");
    }

    public void Dispose()
    {
        // Background unpacking is stopped before the root is deleted, so no thread is still
        // writing into it.
        DownLoadFile.StopDecompress();
        DownLoadFile.StopDecompressThreader();
        RarCompress.curCompressFile = null;
        // The IOSBundleToXXTea test loads streamingFiles from its own data folder, and unloading
        // it here keeps that cached asset from reaching the next test.
        TextAsset list = Resources.Load<TextAsset>("streamingFiles");
        if (list != null) Resources.UnloadAsset(list);
        PlayerLoop.Reset();
        if (Directory.Exists(_root)) Directory.Delete(_root, true);
    }

    /// <summary>
    /// Polls every 5 ms until done() holds or ms runs out (default 20 s), then checks once more so
    /// a condition met right at the deadline still counts.
    /// </summary>
    static bool WaitFor(Func<bool> done, int ms = 20000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (!done() && DateTime.Now < end) Thread.Sleep(5);
        return done();
    }

    // Relative paths and contents of the files under dir, without the .meta files.
    static string[] Tree(string dir)
    {
        // Hashing keeps the comparison short, backslashes become '/' so Windows and Unix paths
        // compare equal, and ordinal sorting makes the order independent of the file system. An
        // entry looks like "ui/sub/b.ab:<base64 sha1>".
        return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => Path.GetExtension(f) != ".meta")
            .Select(f => Path.GetRelativePath(dir, f).Replace('\\', '/') + ":" + Convert.ToBase64String(System.Security.Cryptography.SHA1.HashData(File.ReadAllBytes(f))))
            .OrderBy(s => s, StringComparer.Ordinal).ToArray();
    }

    static byte[] Lz4(byte[] data)
    {
        // MaximumOutputSize is the worst case for this input; the array is cut down to the length
        // Encode returns.
        byte[] target = new byte[LZ4Codec.MaximumOutputSize(data.Length)];
        return target.Take(LZ4Codec.Encode(data, 0, data.Length, target, 0, target.Length)).ToArray();
    }

    string Zip(string name, params string[] entries)
    {
        // Each entry's content is its own name, so an extracted file can be checked by reading it,
        // and names such as "../x" or "d/" are written as given.
        string path = Path.Combine(_root, name);
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            foreach (string entry in entries)
                using (StreamWriter w = new StreamWriter(zip.CreateEntry(entry).Open())) w.Write(entry);
        return path;
    }

    [Fact]
    public void RarCompressExtractsWithProgressAndKeepsExistingFilesUnlessOverwriting()
    {
        string archive = Path.Combine(_root, "update.zip");
        ZipFile.CreateFromDirectory(_src, archive);
        List<int[]> progress = new List<int[]>();
        // The final true allows overwriting; the progress callback receives (current, max).
        new RarCompress().DeCompress(archive, AssetConst.localCacheURI, (cur, max) => progress.Add(new[] { cur, max }), 0, true);
        Assert.Equal(Tree(_src), Tree(AssetConst.localCacheURI));
        int length = (int)new FileInfo(archive).Length;
        // The last report has current == max == archive length, so progress is counted in archive
        // bytes; the test expects five reports for this archive.
        Assert.Equal(new[] { length, length }, progress.Last());
        Assert.Equal(5, progress.Count);
        Assert.Null(RarCompress.curCompressFile);

        // Run again without the overwrite flag, an existing target makes DeCompress throw
        // IOException, and the existing file's content stays as it was.
        File.WriteAllText(AssetConst.localCacheURI + "ui/sub/b.ab", "kept");
        Assert.Throws<IOException>(() => new RarCompress().DeCompress(Zip("one.zip", "ui/sub/b.ab"), AssetConst.localCacheURI, null, 0, false));
        Assert.Equal("kept", File.ReadAllText(AssetConst.localCacheURI + "ui/sub/b.ab"));

        // Stop silences the progress, but the archive is still read to its end.
        RarCompress stopped = new RarCompress();
        int calls = 0;
        // Stop is called inside the first progress report, so no later report arrives, yet the
        // full tree is still written.
        stopped.DeCompress(archive, Path.Combine(_root, "stopped"), (cur, max) => { calls++; stopped.Stop(); }, 0);
        Assert.Equal(1, calls);
        Assert.Equal(Tree(_src), Tree(Path.Combine(_root, "stopped")));
    }

    [Fact]
    public void RarCompressRefusesEntriesOutsideTheFolderAndNamesTheBundleBeingWritten()
    {
        string outDir = Path.Combine(_root, "out");
        // "ok.txt" comes before "../evil.txt", so it is already on disk when the escaping entry is
        // refused: extraction is not all-or-nothing.
        IOException refused = Assert.Throws<IOException>(() => new RarCompress().DeCompress(Zip("evil.zip", "ok.txt", "../evil.txt"), outDir, null, 0));
        Assert.Contains("outside", refused.Message);
        Assert.True(File.Exists(Path.Combine(outDir, "ok.txt")));
        Assert.False(File.Exists(Path.Combine(_root, "evil.txt")));

        // IsFileDeCompressing takes a path without extension and matches it case-sensitively
        // against curCompressFile, which holds a full forward-slash path under localCacheURI.
        RarCompress.curCompressFile = (AssetConst.localCacheURI + "Lua/Lua.unity3d").Replace("\\", "/");
        Assert.True(RarCompress.IsFileDeCompressing("Lua/Lua"));
        Assert.False(RarCompress.IsFileDeCompressing("Lua/lua"));
        RarCompress.curCompressFile = null;
        Assert.False(RarCompress.IsFileDeCompressing("Lua/Lua"));
    }

    [Fact]
    public void DownLoadFileUnpacksOnItsOwnThreadAndOnTheSharedOne()
    {
        string archive = Path.Combine(_root, "update.zip");
        ZipFile.CreateFromDirectory(_src, archive);
        string outDir = Path.Combine(_root, "out") + "/";
        // The test expects 0 when the own-thread unpack starts and 1 for the same call while it
        // runs; after StopDecompress, passing a size equal to the archive length gives 2.
        Assert.Equal(0, DownLoadFile.StartDecompress(archive, outDir, 0));
        Assert.Equal(1, DownLoadFile.StartDecompress(archive, outDir, 0));
        // Completion shows as decompressSize catching up with a non-zero compressFileSize;
        // decompressError stays empty on success.
        Assert.True(WaitFor(() => DownLoadFile.compressFileSize > 0 && DownLoadFile.decompressSize == DownLoadFile.compressFileSize));
        Assert.Equal(Tree(_src), Tree(outDir));
        Assert.Equal(string.Empty, DownLoadFile.decompressError);
        DownLoadFile.StopDecompress();
        Assert.Equal(2, DownLoadFile.StartDecompress(archive, outDir, 0, (int)new FileInfo(archive).Length));

        // 4000 'x' characters are not a zip, so the shared thread must report a failure.
        File.WriteAllText(Path.Combine(_root, "broken.zip"), new string('x', 4000));
        // StartDecompressEx only queues work for the shared thread: nothing happens, and no error
        // is set, until StartDecompressThreader starts it.
        Assert.Equal(0, DownLoadFile.StartDecompressEx(Path.Combine(_root, "broken.zip"), outDir, 0));
        Thread.Sleep(50);
        Assert.Equal(string.Empty, DownLoadFile.decompressError);
        DownLoadFile.StartDecompressThreader();
        Assert.True(WaitFor(() => DownLoadFile.decompressError != string.Empty));
        // The failed archive is not unpacked again on the next passes.
        DownLoadFile.decompressError = string.Empty;
        Thread.Sleep(50);
        Assert.Equal(string.Empty, DownLoadFile.decompressError);
        DownLoadFile.StopDecompress();

        string exDir = Path.Combine(_root, "ex") + "/";
        // The same queued path succeeds with a valid archive in a fresh folder.
        Assert.Equal(0, DownLoadFile.StartDecompressEx(archive, exDir, 0));
        Assert.True(WaitFor(() => DownLoadFile.compressFileSize > 0 && DownLoadFile.decompressSize == DownLoadFile.compressFileSize));
        Assert.Equal(Tree(_src), Tree(exDir));
    }

    [Fact]
    public void ZipHelperRoundTripsFilesMemoryAndFolders()
    {
        string a = Path.Combine(_src, "ui", "a.ab");
        string zipped = Path.Combine(_root, "a.zip"), back = Path.Combine(_root, "a.back");
        // The file-to-file overload returns the original length, not the compressed length.
        Assert.Equal(new FileInfo(a).Length, ZIPHelper.Compress(a, zipped));
        ZIPHelper.DeCompress(zipped, back);
        Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(back));

        byte[] random = File.ReadAllBytes(Path.Combine(_src, "Lua", "Lua.unity3d"));
        byte[] packed = ZIPHelper.Compress(random);
        // 1024 bytes of headroom allow for format overhead on incompressible data.
        Assert.True(packed.Length < random.Length + 1024);
        // The in-memory DeCompress needs the original length.
        Assert.Equal(random, ZIPHelper.DeCompress(packed, random.Length));
        ZIPHelper.DeCompress(ZIPHelper.Compress(a), back);
        Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(back));

        string folderZip = Path.Combine(_root, "folder.zip");
        // The "*.ab" pattern and level 5 mean only a.ab and b.ab go in; the expected tree is
        // filtered to the same ".ab:" entries.
        ZIPHelper.ZipCompress(_src, folderZip, "*.ab", 5);
        string outDir = Path.Combine(_root, "unzipped") + "/";
        ZIPHelper.ZipDecompress(folderZip, outDir);
        Assert.Equal(Tree(_src).Where(t => t.Contains(".ab:")), Tree(outDir));
        // The "d/" directory entry is created as a folder, and x.txt lands inside it.
        ZIPHelper.ZipDecompress(Zip("dirs.zip", "d/", "d/x.txt"), outDir);
        Assert.Equal("d/x.txt", File.ReadAllText(outDir + "d/x.txt"));

        Assert.Throws<IOException>(() => ZIPHelper.ZipDecompress(Zip("evil.zip", "../evil.txt"), Path.Combine(_root, "z") + "/"));
        Assert.False(File.Exists(Path.Combine(_root, "evil.txt")));
    }

    [Fact]
    public void PackFolderRoundTripsEachLayoutWithExcludesAndOverwriteRule()
    {
        string upk = Path.Combine(_root, "pack", "data.upk");
        string[] excludes = { ".meta" };
        // The pack folder does not exist yet, and Pack returns the written file's size.
        int size = PackFolder.Pack(_src, upk, excludes, Lz4);
        Assert.Equal(new FileInfo(upk).Length, size);
        List<string> names = new List<string>();
        List<int> progress = new List<int>();
        string outDir = Path.Combine(_root, "unpacked");
        // The arguments are progress (current, total), a decompressor, a list that collects entry
        // names, and two flags; names holds three entries because a.meta was excluded.
        PackFolder.Unpack(upk, outDir, (cur, total) => progress.Add(cur), LZ4Helper.DeCompress, names, true, true);
        Assert.Equal(Tree(_src), Tree(outDir));
        Assert.False(File.Exists(Path.Combine(outDir, "ui", "a.meta")));
        Assert.Equal(3, names.Count);
        // Progress starts at 0 and ends at the .upk's length, so it is counted in packed bytes.
        Assert.Equal(new[] { 0, (int)new FileInfo(upk).Length }, new[] { progress.First(), progress.Last() });

        File.WriteAllText(Path.Combine(outDir, "ui", "sub", "b.ab"), "changed");
        PackFolder.Unpack(upk, outDir, null, LZ4Helper.DeCompress, null, false);
        Assert.Equal("changed", File.ReadAllText(Path.Combine(outDir, "ui", "sub", "b.ab")));
        PackFolder.Unpack(upk, outDir, null, LZ4Helper.DeCompress);
        Assert.Equal("bbbb", File.ReadAllText(Path.Combine(outDir, "ui", "sub", "b.ab")));

        // When every file is excluded, Pack returns 0 and writes no file.
        Assert.Equal(0, PackFolder.Pack(_src, Path.Combine(_root, "pack", "none.upk"), new[] { ".ab", ".unity3d", ".meta" }));
        Assert.False(File.Exists(Path.Combine(_root, "pack", "none.upk")));

        string upk2 = Path.Combine(_root, "pack", "data2.upk");
        Assert.True(PackFolder.Pack2(_src, upk2, excludes, null) > 0);
        // A null compressor together with a writer callback (bytes, path) lets the caller do the
        // writing.
        PackFolder.Unpack2(upk2, Path.Combine(_root, "unpacked2"), null, (bytes, path) => File.WriteAllBytes(path, bytes));
        Assert.Equal(Tree(_src), Tree(Path.Combine(_root, "unpacked2")));
        // LZMA, with an empty file among them.
        File.WriteAllBytes(Path.Combine(_src, "ui", "empty.ab"), new byte[0]);
        Assert.True(PackFolder.Pack2(_src, upk2, excludes, Lzma) > 0);
        PackFolder.Unpack2(upk2, Path.Combine(_root, "unpackedLzma"), null, LZMAHelper.DeCompress);
        Assert.Equal(Tree(_src), Tree(Path.Combine(_root, "unpackedLzma")));

        string upk3 = Path.Combine(_root, "pack3", "data3.upk");
        size = PackFolder.Pack3(_src, upk3, excludes, Lz4);
        Assert.Equal(new FileInfo(upk3).Length, size);
        PackFolder.Unpack3(upk3, Path.Combine(_root, "unpacked3"), null, LZ4Helper.DeCompress);
        Assert.Equal(Tree(_src), Tree(Path.Combine(_root, "unpacked3")));
        // After Pack3, the .upk is the only file in its folder.
        Assert.Equal(new[] { upk3 }, Directory.GetFiles(Path.Combine(_root, "pack3")));
    }

    [Fact]
    public void PackFolderRefusesAnEntryOutsideTheOutputFolder()
    {
        string upk = Path.Combine(_root, "evil.upk");
        // A hand-built layout that both Unpack and Unpack2 accept: a leading false flag, an entry
        // count of 2, then per entry a length-prefixed path string, an int byte count and the raw
        // bytes.
        using (BinaryWriter w = new BinaryWriter(File.Create(upk)))
        {
            w.Write(false);
            w.Write(2);
            w.Write("/ok.txt");
            w.Write(2);
            w.Write(Encoding.ASCII.GetBytes("ok"));
            w.Write("/../evil.txt");
            w.Write(4);
            w.Write(Encoding.ASCII.GetBytes("evil"));
        }
        string outDir = Path.Combine(_root, "out");
        // With a null decompressor the bytes are written as stored; "ok.txt" is written before the
        // escaping entry is refused.
        Assert.Throws<IOException>(() => PackFolder.Unpack(upk, outDir, null, null));
        Assert.Throws<IOException>(() => PackFolder.Unpack2(upk, outDir, null, null));
        Assert.Equal("ok", File.ReadAllText(Path.Combine(outDir, "ok.txt")));
        Assert.False(File.Exists(Path.Combine(_root, "evil.txt")));
    }

    [Fact]
    public void IOSBundleToXXTeaEncryptsAFolderUnderKeyedNamesAndDecryptsItBack()
    {
        string data = Path.Combine(_root, "data");
        Directory.CreateDirectory(Path.Combine(data, "Resources"));
        // streamingFiles lists name:size pairs; a.ab's 18000 matches its real length, and b.ab is
        // left out on purpose.
        File.WriteAllText(Path.Combine(data, "Resources", "streamingFiles.txt"), "Lua/Lua.unity3d:300000,ui/a.ab:18000");
        Player.Setup(data, Path.Combine(_root, "persistent"), RuntimePlatform.LinuxPlayer);
        // Any streamingFiles cached from the earlier Setup is unloaded so the new data folder's
        // copy is read.
        TextAsset cached = Resources.Load<TextAsset>("streamingFiles");
        if (cached != null) Resources.UnloadAsset(cached);
        string bundles = Path.Combine(_root, "bundles");
        Directory.CreateDirectory(bundles);
        foreach (string f in Directory.GetFiles(_src, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")))
        {
            string to = Path.Combine(bundles, Path.GetRelativePath(_src, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }

        IOSBundleToXXTea.EncryptWithPath(bundles);
        // Every encrypted file name gets the same keyCount-character prefix, so the key is read
        // from the one file in Lua/.
        string key = Path.GetFileName(Directory.GetFiles(Path.Combine(bundles, "Lua"))[0]).Substring(0, IOSBundleToXXTea.keyCount);
        // The written list uses the prefixed names; a file missing from the source list (b.ab)
        // gets size 0.
        Assert.Equal(new[] { "Lua/" + key + "Lua.unity3d:300000", "ui/" + key + "a.ab:18000", "ui/sub/" + key + "b.ab:0" }.OrderBy(s => s, StringComparer.Ordinal),
            File.ReadAllText(Path.Combine(bundles, "streamingFiles.txt")).Split(',').OrderBy(s => s, StringComparer.Ordinal));
        Assert.NotEqual(File.ReadAllBytes(Path.Combine(_src, "ui", "a.ab")), File.ReadAllBytes(Path.Combine(bundles, "ui", key + "a.ab")));

        // The list is moved out before decrypting so the folder holds only the bundles that Tree
        // compares with _src.
        File.Move(Path.Combine(bundles, "streamingFiles.txt"), Path.Combine(_root, "streamingFiles.txt"));
        IOSBundleToXXTea.DecryptWithPath(bundles);
        Assert.Equal(Tree(_src), Tree(bundles));
    }

    // The LZMA SDK's .lzma layout that LZMAHelper reads.
    static byte[] Lzma(byte[] plain)
    {
        // LzmaStream with isLZMA2 false writes a bare LZMA stream; its encoder Properties are then
        // placed in front.
        MemoryStream body = new MemoryStream();
        SharpCompress.Compressors.LZMA.LzmaStream encoder = new SharpCompress.Compressors.LZMA.LzmaStream(new SharpCompress.Compressors.LZMA.LzmaEncoderProperties(), false, body);
        encoder.Write(plain, 0, plain.Length);
        encoder.Close();
        // Layout: properties, the plain length as an 8-byte long, then the compressed stream.
        return encoder.Properties.Concat(BitConverter.GetBytes((long)plain.Length)).Concat(body.ToArray()).ToArray();
    }

    [Fact]
    public void LzmaHelperDecodesTheLzmaFileLayout()
    {
        byte[] plain = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("lzma stream ", 4000)));
        byte[] file = Lzma(plain);
        string outPath = Path.Combine(_root, "plain.txt");
        Directory.CreateDirectory(_root);
        LZMAHelper.DeCompress(file, outPath);
        Assert.Equal(plain, File.ReadAllBytes(outPath));

        // Given a length one byte short of the real one, LZ4Helper.DeCompress throws
        // InvalidDataException instead of returning a truncated array.
        Assert.Throws<InvalidDataException>(() => LZ4Helper.DeCompress(Lz4(plain), plain.Length - 1));
    }
}
