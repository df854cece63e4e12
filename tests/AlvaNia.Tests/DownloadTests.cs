/*
 * Tests WebLoader, DownLoadFile and DownloadManager against RangeServer, an in-process
 * HttpListener serving a temporary folder. The folder holds a 200000-byte seeded random payload as
 * a.bin. Downloads land under a save folder and are compared with the payload byte for byte, and
 * the server's recorded Range headers show how each downloader resumed. WebLoader is advanced by
 * calling Step or by running ThreadRun on a thread. DownLoadFile works on its own thread and is
 * watched through its static status and size fields, and DownloadManager reports through
 * callbacks. Dispose stops DownLoadFile's static threads before closing the server and deleting
 * the temporary root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Core;
using UnityEngine;
using Xunit;

// Job 4: WebLoader, DownLoadFile and DownloadManager against a local HTTP server, and the rules they rest on.
public class DownloadTests : IDisposable
{
    readonly string _root = Path.Combine(Path.GetTempPath(), "alvania-download-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// At 200000 bytes the payload spans about 49 of the server's 4096-byte chunks, so a pause can
    /// fall partway through the transfer.
    /// </summary>
    readonly byte[] _data = new byte[200000];
    readonly RangeServer _server;

    public DownloadTests()
    {
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), Path.Combine(_root, "persistent"), RuntimePlatform.LinuxPlayer);
        // The fixed seed makes the payload the same on every run.
        new System.Random(4).NextBytes(_data);
        Directory.CreateDirectory(Path.Combine(_root, "www"));
        File.WriteAllBytes(Path.Combine(_root, "www", "a.bin"), _data);
        _server = new RangeServer(Path.Combine(_root, "www"));
    }

    public void Dispose()
    {
        DownLoadFile.Stop();
        DownLoadFile.StopDownThreader();
        _server.Dispose();
        PlayerLoop.Reset();
        if (Directory.Exists(_root)) Directory.Delete(_root, true);
    }

    /// <summary>
    /// No test creates the save folder, so each downloader has to create it before writing.
    /// </summary>
    string Save(string name) { return Path.Combine(_root, "save", name); }

    static bool WaitFor(Func<bool> done, int ms = 20000)
    {
        // Polls every 5 ms until the deadline (20 s by default) and returns done() once more, so
        // the result is the state at the moment the wait ended.
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (!done() && DateTime.Now < end) Thread.Sleep(5);
        return done();
    }

    static string DeadUrl()
    {
        // Binding port 0 obtains a free port, and stopping the listener right away leaves nothing
        // there, so connections to this URL are refused.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port + "/a.bin";
    }

    /// <summary>
    /// done is passed by ref so the loop reads the caller's own variable, which the completion
    /// callback writes. The result is null if 500 steps pass without completion.
    /// </summary>
    static bool? StepUntilComplete(WebLoader loader, ref bool? done, int maxSteps = 500)
    {
        for (int i = 0; i < maxSteps && done == null; i++) loader.Step();
        return done;
    }

    [Fact]
    public void WebLoaderDownloadsFreshAndResumesAPartialFileWithARange()
    {
        bool? done = null;
        string last = null;
        WebLoader fresh = new WebLoader();
        // Progress arrives as current/total; the last report must be the full 200000/200000.
        fresh.OnUpdateProcess = (cur, total) => last = cur + "/" + total;
        fresh.LoadAssets(_server.url + "a.bin", Save("fresh.bin"), ok => done = ok, 16, 3, true);
        Assert.True(StepUntilComplete(fresh, ref done));
        Assert.Equal(_data, File.ReadAllBytes(Save("fresh.bin")));
        Assert.Equal("200000/200000", last);

        File.WriteAllBytes(Save("part.bin"), _data.Take(70000).ToArray());
        done = null;
        WebLoader resumed = new WebLoader();
        resumed.LoadAssets(_server.url + "a.bin", Save("part.bin"), ok => done = ok, 16, 3, true);
        // The full length is already known right after LoadAssets, even though only 70000 bytes
        // are on disk.
        Assert.Equal(200000, resumed.countLength);
        Assert.True(StepUntilComplete(resumed, ref done));
        Assert.Equal(_data, File.ReadAllBytes(Save("part.bin")));
        // The first request carried no Range header (recorded as ""). The resumed one asked from
        // byte 70000, which is the partial file's length.
        Assert.Equal(new[] { "", "bytes=70000-" }, _server.Ranges());

        // A server that ignores the range sends the whole file, which replaces the partial one.
        File.WriteAllBytes(Save("part.bin"), _data.Take(70000).ToArray());
        done = null;
        // With noRanges set, the server answers with the whole body and no 206. The file must then
        // hold exactly 200000 bytes rather than the 70000 already on disk plus the full 200000.
        _server.noRanges = true;
        WebLoader whole = new WebLoader();
        whole.LoadAssets(_server.url + "a.bin", Save("part.bin"), ok => done = ok, 16, 3, true);
        Assert.True(StepUntilComplete(whole, ref done));
        Assert.Equal(200000, whole.countLength);
        Assert.Equal(_data, File.ReadAllBytes(Save("part.bin")));
    }

    [Fact]
    public void WebLoaderPauseStopsReadingAndResumesFromTheFileLength()
    {
        bool? done = null;
        WebLoader loader = new WebLoader();
        loader.LoadAssets(_server.url + "a.bin", Save("pause.bin"), ok => done = ok, 16, 3, true);
        for (int i = 0; i < 3; i++) loader.Step();
        loader.Pause(true);
        long atPause = new FileInfo(Save("pause.bin")).Length;
        for (int i = 0; i < 5; i++) loader.Step();
        Assert.Equal(atPause, new FileInfo(Save("pause.bin")).Length);
        // Three steps are enough to write some of the data but not all of it. During the five
        // paused steps the file does not grow.
        Assert.True(atPause > 0 && atPause < _data.Length);

        loader.Pause(false);
        // Resuming twice still produces only one ranged request, as the two-entry Ranges check
        // below shows.
        loader.Pause(false);
        Assert.True(StepUntilComplete(loader, ref done));
        Assert.Equal(_data, File.ReadAllBytes(Save("pause.bin")));
        Assert.Equal(new[] { "", "bytes=" + atPause + "-" }, _server.Ranges());
    }

    [Fact]
    public void WebLoaderReportsAnErrorAfterTheDelayUnlessTheFileIsAlreadyComplete()
    {
        bool? done = null;
        string error = null;
        int steps = 0;
        WebLoader failing = new WebLoader();
        failing.OnUpdateError = e => error = e;
        failing.LoadAssets(DeadUrl(), Save("dead.bin"), ok => done = ok, 16, 3, true);
        for (; steps < 50 && done == null; steps++) failing.Step();
        // Against the refused port, the failure is reported on the fourth step, not the first, and
        // OnUpdateError receives a message.
        Assert.False(done);
        Assert.Equal(4, steps);
        Assert.NotNull(error);

        // An error status (404) is an error, not a finished download.
        done = null;
        WebLoader missing = new WebLoader();
        missing.LoadAssets(_server.url + "missing.bin", Save("missing.bin"), ok => done = ok, 16, 3, true);
        // A 404 from the server ends in false.
        Assert.False(StepUntilComplete(missing, ref done));

        // A finished file whose reconnect fails still completes, on the next step.
        done = null;
        error = null;
        WebLoader finished = new WebLoader();
        finished.OnUpdateError = e => error = e;
        finished.LoadAssets(_server.url + "a.bin", Save("done.bin"), ok => done = ok, 1024, 3, true);
        Assert.True(StepUntilComplete(finished, ref done));
        done = null;
        // Closing the server makes the reconnect after Pause(false) fail, which sets error.
        // Because the file is already complete, the next Step still reports true and OnUpdateError
        // is never called.
        _server.Dispose();
        finished.Pause(true);
        finished.Pause(false);
        Assert.NotNull(finished.error);
        finished.Step();
        Assert.True(done);
        Assert.Null(error);
    }

    [Fact]
    public void WebLoaderThreadRunDownloadsUntilClear()
    {
        bool? done = null;
        WebLoader loader = new WebLoader();
        loader.readSleep = 1;
        loader.LoadAssets(_server.url + "a.bin", Save("thread.bin"), ok => done = ok, 16, 3, true);
        // ThreadRun keeps the thread alive after the download completes. The thread ends only
        // after Clear, within two seconds here.
        Thread worker = new Thread(loader.ThreadRun) { IsBackground = true };
        worker.Start();
        Assert.True(WaitFor(() => done != null));
        Assert.True(done);
        Assert.True(worker.IsAlive);
        loader.Clear();
        Assert.True(worker.Join(2000));
        Assert.Equal(_data, File.ReadAllBytes(Save("thread.bin")));
    }

    [Fact]
    public void DownLoadFileDownloadsOnItsOwnThreadWithStatusesAndSizes()
    {
        Assert.True(DownLoadFile.DownLoad(_server.url + "a.bin", Save("dl.bin"), 1));
        // A second DownLoad while one is running returns false and starts nothing. Statuses seen:
        // 2 when finished, 3 when failed, 0 after Stop.
        Assert.False(DownLoadFile.DownLoad(_server.url + "a.bin", Save("other.bin"), 1));
        Assert.True(WaitFor(() => DownLoadFile.downStatus == 2));
        Assert.Equal(200000, DownLoadFile.totalSize);
        Assert.Equal(200000, DownLoadFile.curDownSize);
        Assert.Equal(_data, File.ReadAllBytes(Save("dl.bin")));
        DownLoadFile.Stop();
        Assert.Equal(0, DownLoadFile.downStatus);

        // A failed transfer reports its error, then ends unfinished (3).
        Assert.True(DownLoadFile.DownLoad(DeadUrl(), Save("dead.bin"), 1));
        Assert.True(WaitFor(() => DownLoadFile.downStatus == 3));
        Assert.NotEqual(string.Empty, DownLoadFile.downError);
        DownLoadFile.Stop();
        // Stop clears downError back to the empty string.
        Assert.Equal(string.Empty, DownLoadFile.downError);
    }

    [Fact]
    public void DownLoadFileExWaitsForTheSharedThreadAndPauses()
    {
        // 15 ms per 4096-byte chunk stretches the transfer to roughly 0.7 s, so the pause below
        // falls partway through it.
        _server.chunkDelay = 15;
        Assert.True(DownLoadFile.DownLoadEx(_server.url + "a.bin", Save("ex.bin"), 1));
        Thread.Sleep(100);
        // DownLoadEx only queues the job; no request reaches the server until StartDownThreader
        // runs.
        Assert.Empty(_server.Ranges());

        DownLoadFile.StartDownThreader();
        Assert.True(WaitFor(() => File.Exists(Save("ex.bin")) && new FileInfo(Save("ex.bin")).Length > 0));
        DownLoadFile.Pause(true);
        int atPause = DownLoadFile.curDownSize;
        Thread.Sleep(150);
        Assert.Equal(atPause, DownLoadFile.curDownSize);
        // During the pause the received size does not change, and the status stays 1.
        Assert.Equal(1, DownLoadFile.downStatus);

        DownLoadFile.Pause(false);
        Assert.True(WaitFor(() => DownLoadFile.downStatus == 2));
        Assert.Equal(_data, File.ReadAllBytes(Save("ex.bin")));
        Assert.Equal(2, _server.Ranges().Length);
        // Resuming after the pause opens a second, ranged request.
        Assert.StartsWith("bytes=", _server.Ranges()[1]);
    }

    [Fact]
    public void DownloadManagerDownloadsAQueuedUrlIntoTheCacheAndCallsBackOnce()
    {
        string url = _server.url + "a.bin";
        List<bool> calls = new List<bool>();
        bool? missing = null;
        DownloadManager.instance.Init();
        try
        {
            // Progress goes to the record of the URL being downloaded now. A Download while that transfer runs
            // only queues its URL and returns at once.
            _server.chunkDelay = 50;
            DownloadManager.instance.Download(url, ok => { lock (calls) calls.Add(ok); });
            Assert.True(WaitFor(() => DownloadManager.instance.GetDownloadData(url).bytesReceived > 0));
            DownloadManager.instance.Download(_server.url + "missing.bin", ok => missing = ok);
            lock (calls) Assert.Empty(calls);
            // The first URL's callback fires once, and its record then holds the full 200000-byte
            // size. The queued missing URL reports false after that.
            Assert.True(WaitFor(() => calls.Count == 1 && DownloadManager.instance.GetDownloadData(url).totalBytesToReceive == _data.Length));
            Assert.True(WaitFor(() => missing != null));
        }
        finally
        {
            // Dispose runs in finally so the shared instance is released even when an assertion
            // fails.
            DownloadManager.instance.Dispose();
        }
        Assert.Equal(new[] { true }, calls);
        Assert.False(missing);
        Assert.Equal(_data.Length, DownloadManager.instance.GetDownloadData(url).totalBytesToReceive);
        // The cached file is named after the URL's last segment under AssetConst.localCacheURI.
        Assert.Equal(_data, File.ReadAllBytes(AssetConst.localCacheURI + "a.bin"));
        // A URL that was never requested has no record.
        Assert.Null(DownloadManager.instance.GetDownloadData(_server.url + "never.bin"));
    }
}

// Serves the files of a folder (or none), and Files in their place, on 127.0.0.1 (a free port), with "bytes=N-"
// ranges (206, or 416 past the end); 404 for others, 503 for all while Down. Requests lists the paths in arrival order.
public class RangeServer : IDisposable
{
    readonly HttpListener _listener = new HttpListener();
    readonly string _root;
    /// <summary>
    /// Every request's Range header is added here before noRanges is applied, as "" when absent, by
    /// the serving threads, so its order follows which thread ran first.
    /// </summary>
    readonly List<string> _ranges = new List<string>();
    public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
    public readonly List<string> Requests = new List<string>();
    /// <summary>
    /// volatile because serving threads read it while the test thread sets it.
    /// </summary>
    public volatile bool Down;
    public int chunkDelay;
    public bool noRanges;
    public readonly string url;

    public RangeServer(string root)
    {
        _root = root;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        url = "http://127.0.0.1:" + port + "/";
        // HttpListener requires each prefix to end with "/", which url does.
        _listener.Prefixes.Add(url);
        _listener.Start();
        new Thread(Loop) { IsBackground = true }.Start();
    }

    public string[] Ranges() { lock (_ranges) return _ranges.ToArray(); }

    public int Count(string path) { lock (Requests) return Requests.FindAll(p => p == path).Count; }

    /// <summary>
    /// Files entries, keyed by request path such as "/a.bin", take precedence over the folder. The
    /// result is null when neither has the path, and null becomes a 404.
    /// </summary>
    public byte[] Read(string path)
    {
        byte[] data;
        lock (Files) if (Files.TryGetValue(path, out data)) return data;
        // The leading slash is trimmed so Path.Combine does not treat the path as rooted and drop
        // _root.
        string file = _root == null ? null : Path.Combine(_root, path.TrimStart('/'));
        return file != null && File.Exists(file) ? File.ReadAllBytes(file) : null;
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            // GetContext blocks until a request arrives. It throws once the listener is closed,
            // which ends this loop.
            try { ctx = _listener.GetContext(); } catch { return; }
            lock (Requests) Requests.Add(ctx.Request.Url.AbsolutePath);
            // Each request is served on its own thread, so a response slowed by chunkDelay does
            // not hold up other requests.
            new Thread(() => Serve(ctx)) { IsBackground = true }.Start();
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        try
        {
            string range = ctx.Request.Headers["Range"];
            lock (_ranges) _ranges.Add(range ?? "");
            if (noRanges) range = null;
            byte[] data = Down ? null : Read(ctx.Request.Url.AbsolutePath);
            if (data == null) { ctx.Response.StatusCode = Down ? 503 : 404; ctx.Response.Close(); return; }
            // Only the open-ended form is parsed: "bytes=70000-" becomes "70000-" after
            // Substring(6) and 70000 after TrimEnd.
            int from = range == null ? 0 : int.Parse(range.Substring(6).TrimEnd('-'));
            // An offset at or past the end, such as "bytes=200000-" for a 200000-byte file, is
            // answered with 416.
            if (from >= data.Length) { ctx.Response.StatusCode = 416; ctx.Response.Close(); return; }
            if (range != null)
            {
                ctx.Response.StatusCode = 206;
                // For example "bytes 70000-199999/200000".
                ctx.Response.Headers["Content-Range"] = "bytes " + from + "-" + (data.Length - 1) + "/" + data.Length;
            }
            // A resume from 70000 of 200000 bytes sends 130000 bytes.
            ctx.Response.ContentLength64 = data.Length - from;
            // Flushing after each 4096-byte chunk, plus the optional sleep, lets clients see
            // partial progress.
            for (int i = from; i < data.Length; i += 4096)
            {
                ctx.Response.OutputStream.Write(data, i, Math.Min(4096, data.Length - i));
                ctx.Response.OutputStream.Flush();
                if (chunkDelay > 0) Thread.Sleep(chunkDelay);
            }
            ctx.Response.Close();
        }
        catch (Exception)
        {
            // A write fails when the client disconnects or the listener closes mid-response; the
            // response is aborted and any further error is ignored.
            try { ctx.Response.Abort(); } catch { }
        }
    }

    /// <summary>
    /// The IsListening check lets Dispose run twice, as in the test that closes the server itself
    /// and then disposes the fixture.
    /// </summary>
    public void Dispose() { if (_listener.IsListening) _listener.Close(); }
}
