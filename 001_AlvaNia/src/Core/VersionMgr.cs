/*
 * Runs a Unity client's startup resource update as a state machine that Step advances once per
 * call by switching on state. StartUpdate fetches an audit list that picks the normal or audit
 * version file, unpacks the expansion files into the cache when the app version changed, may fetch
 * a split package, then downloads and unpacks each pending update package before preloading listed
 * assets and calling Done. Worker threads and loaders only write shared fields such as _error,
 * _processSize, _fileSize and _processChange, which the per-step handlers poll and turn into
 * callbacks. The saved list of updated paths later decides which bundles load from the cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// Init must run before StartUpdate or AppSplitLoad, because it loads installVD, which most
    /// phases read. Step must then be called repeatedly, since every download, unpack and preload
    /// phase only moves forward inside Step.
    /// </summary>
    public class VersionMgr : IClear, IInit, IStep
    {
        /// <summary>
        /// Passed as the first argument of onError: net for failed requests and loads, io for
        /// failed reads or unpacking, other when the server version text cannot be parsed.
        /// </summary>
        public enum ErrorType
        {
            net = 1,
            io = 2,
            other = 3
        }

        /// <summary>
        /// Step has a handler only for checkAudit, check, load, code, preload, deCodeApp,
        /// loadAppSplit, deCodeAppSplit and decodeOBB. In none, done, error, wait, errorGetVer and
        /// errorCode, Step does nothing until a caller starts another phase.
        /// </summary>
        public enum UpdateState
        {
            none = 1,
            check = 2,
            load = 3,                       
            code = 4,                   
            done = 5,
            error = 6,
            preload = 7,
            wait = 8,
            deCodeApp = 9,
            loadAppSplit = 10,
            deCodeAppSplit = 11,
            errorGetVer = 12,
            errorCode = 13,
            decodeOBB = 14,
            checkAudit = 15
        }

        /// <summary>
        /// Persisted markers: the show version, the app show version whose packed files were
        /// unpacked, and the app show version whose split package was unpacked. The first two live
        /// in PlayerPrefs and the split marker lives in Util storage.
        /// </summary>
        private const string LOCAL_SHOW_VERSION_KEY = "LOCAL_SHOW_VERSION";
        private const string LOCAL_APP_DECODE_FLG = "LOCAL_APP_DECODE_FLG";
        private const string LOCAL_APP_SPLIT_FLG = "LOCAL_APP_SPLIT_FLG";

        /// <summary>
        /// StartUpdate and AppSplitLoad assign these callbacks. Done nulls all six, while Clear
        /// nulls every one except onAppUpdate, so each new phase must assign them again.
        /// </summary>
        public Action<UpdateState> onState;
        public Action<int, int> onProcess;
        public Action onComplete;// method to trigger when update is completed 
        public Action<ErrorType, string> onError;
        public Action<bool> onCheckedUpdate;
        public Action onAppUpdate;

        /// <summary>
        /// One shared instance, created when the type is first used. Every phase stores its
        /// progress in its fields, so the phases run on this one object.
        /// </summary>
        public static readonly VersionMgr instance = new VersionMgr();

        public bool isIosCheckBag = false;

        /// <summary>
        /// Base addresses for update packages and version files. They are static, so they can be
        /// set before StartUpdate runs.
        /// </summary>
        public static string sourcesUpdateURL = "http://127.0.0.1/";
        public static string versionFileURL = "http://127.0.0.1/";

        /// <summary>
        /// Used once the first request to the primary host fails: the version and audit reserves by
        /// CheckUpdateReserve and StartCheckAuditReserve, the package reserve by LoadUpdateReserve.
        /// </summary>
        public static string sourcesUpdateURLReserve = "http://127.0.0.1/";  //备用cdn1
        public static string versionFileURLReserve = "http://127.0.0.1/";   //备用cdn1

        /// <summary>
        /// Each assignment rewrites the version file at localVersionPath. The file holds the number
        /// together with the current _updateVersion list, so the list must already be merged when
        /// the number is set.
        /// </summary>
        public int localUpdateVer
        {
            get { return _localVer; }
            private set
            {
                _localVer = value;
                // The saved text is the encoded number followed by the encoded path list.
                // InitLocalVer splits it back with GetCurrentNumber and GetUpdate.
                string str = string.Format(stringFormat2, AssetConst.SetCurrentNumber(_localVer),
                                                                  AssetConst.SetUpdate(_updateVersion));
                FileTool.WriteAllText(localVersionPath, str);
            }
        }

        private string stringFormat2 = "{0}{1}";
        private string stringFormat3 = "{0}{1}{2}";
        private UnityEngine.WWW _streamingAssetsWWW = null;
        /// <summary>
        /// Map of file name to size, read from the streamingFiles resource on first use.
        /// AddDownLoadFile adds entries with the size "1", so here the keys only serve as a
        /// membership set.
        /// </summary>
        private Dictionary<string, string> streamingFileSizes;        //file:size
        /// <summary>
        /// A second copy of the same resource, kept for DeCodeApp. Its values are parsed as
        /// decompressed lengths in DeCodeFile.
        /// </summary>
        private Dictionary<string, string> streamingFileSizesEx;
        private string[] streamingFiles;
        /// <summary>
        /// Number of names in streamingFilesEx. DecodeAppNext stops requesting at this count, and
        /// DeCodeApp finishes when decodeNum reaches it.
        /// </summary>
        private int streamingFilesLen;
        private string[] streamingFilesEx;
        private string streamingCurrentFile = null;
        /// <summary>
        /// decodeLoadIndex is the next name to request. decodeNum counts files that are finished,
        /// whether they were decoded or failed.
        /// </summary>
        private int decodeLoadIndex = 0;
        private int decodeNum = 0;

        /// <summary>
        /// -1 means no saved version file was read. InitLocalVer then takes the installed version
        /// data's updateVersion instead.
        /// </summary>
        private int _localVer = -1;
        /// <summary>
        /// Holds the result of the cache delete. After one successful delete, later ClearCache
        /// calls return at once; after a failed delete, the next call tries again.
        /// </summary>
        private bool clearCacheFlg = false;

        /// <summary>
        /// Sets the backing field directly, so loading the saved number does not write the file
        /// back.
        /// </summary>
        private void InitLocalVer()
        {
            string verStr = FileTool.ReadAllText(localVersionPath);

            // A null read is taken as "no saved version". In that case _localVer stays -1 and the
            // installed data decides below.
            if (verStr != null)
            {
                _localVer = int.Parse(AssetConst.GetCurrentNumber(verStr));
                _updateVersion = AssetConst.GetUpdate(verStr);
            }

            installVD = new VersionData();
            installVD.SetData(Resources.Load<TextAsset>("versionData").text);
            Debug.Log("InitLocalVer:installVers={0},_localVer={1}" + installVD.GetData() + _localVer);
            // On a first run with installed updateVersion 3, _localVer becomes 3. The show version
            // is stored only if no key exists yet, so an older stored value wins.
            if (_localVer == -1)
            {
                _localVer = installVD.updateVersion;
                if (!PlayerPrefs.HasKey(LOCAL_SHOW_VERSION_KEY))
                {
                    PlayerPrefs.SetString(LOCAL_SHOW_VERSION_KEY, installVD.updateShowVersion);
                }
            }

            // ResVer is written only once, with whatever local version is known on the first run.
            // Later runs leave it unchanged.
            if (!Util.HasKey("ResVer"))
            {
                Util.SetInt("ResVer", _localVer);
            }
        }

        /// <summary>
        /// Same name as the built-in versionData resource, but this one sits under the writable
        /// cache root. ClearCache's directory delete therefore removes it too.
        /// </summary>
        public string localVersionPath
        {
            get { return string.Format(stringFormat2, AssetConst.localCacheURI, "versionData"); }
        }

        //下载地址
        private string remoteAuditVersionURL
        {
            get { return versionFileURL + "/And/auditVersion.txt?v=" + UnityEngine.Random.Range(0f, 100000000f); }
        }

        //下载地址
        private string remoteAuditVersionURLReserve
        {
            get { return versionFileURLReserve + "/And/auditVersion.txt?v=" + UnityEngine.Random.Range(0f, 100000000f); }
        }

        //下载地址
        private string remoteVersionURL
        {
            get
            {
                if (isAudit)
                {
                    string str = versionFileURL + "/And/versionData.txt?v=" + UnityEngine.Random.Range(0f, 100000000f);
                    return str.Replace("/ver/", "/verAudit/");
                }
                return versionFileURL + "/And/versionData.txt?v=" + UnityEngine.Random.Range(0f, 100000000f);
            }
        }

        //下载地址
        private string remoteVersionURLReserve
        {
            get
            {
                if (isAudit)
                {

                    string str = versionFileURLReserve + "/And/versionData.txt?v=" + UnityEngine.Random.Range(0f, 100000000f);
                    return str.Replace("/ver/", "/verAudit/");
                }
                return versionFileURLReserve + "/And/versionData.txt?v=" + UnityEngine.Random.Range(0f, 100000000f);
            }
        }
        //下载地址
        private string remoteUPKURL
        {
            get
            {
                if (_isSplitUpdate)
                {
                    return sourcesUpdateURL + "/And/split.upk" + GetAppVersion() + "?v=" + UnityEngine.Random.Range(0f, 100000000f);
                }
                else
                {
                    return sourcesUpdateURL + "/And/update.upk" + (nextVersion - 1) + "?v=" + UnityEngine.Random.Range(0f, 100000000f);
                }
            }
        }

        //下载地址
        private string remoteUPKURLReserve
        {
            get { return sourcesUpdateURLReserve + "/And/update.upk" + (nextVersion - 1) + "?v=" + UnityEngine.Random.Range(0f, 100000000f); }
        }

        //本地存储地址
        private string localUPKURL
        {
            get
            {
                if (_isSplitUpdate)
                {
                    return string.Format(stringFormat3, AssetConst.localCacheURI, "split.upk", 1);
                }
                else
                {
                    return string.Format(stringFormat3, AssetConst.localCacheURI, "update.upk", nextVersion - 1);
                }
            }
        }

        public string appUpdateURL
        {
            get { return versionFileURL + "/And/appUrlConfig.txt?v=" + UnityEngine.Random.Range(0f, 100000000f); }
        }

        private UpdateState _state = UpdateState.none;
        /// <summary>
        /// onState fires only when the value really changes, so setting the current state again
        /// does not notify anyone.
        /// </summary>
        public UpdateState state
        {
            get { return _state; }
            set
            {
                bool ifStateNotice = (_state != value);
                _state = value;
                if (ifStateNotice && onState != null)
                {
                    this.onState(_state);
                }
            }
        }

        /// <summary>
        /// A path counts as inside the app if AssetConst says so, if the path plus ".unity3d" is in
        /// the streaming map, or if that file exists in the cache. For example, "ui/main" checks
        /// the key "ui/main.unity3d" and then the cache file of that name.
        /// </summary>
        public bool InAppSource(string path)
        {
            if (streamingFileSizes == null)
            {
                InitAppFiles();
            }

            if (AssetConst.IsAppSources(path))
            {
                return true;
            }
            string inPath1 = string.Format(stringFormat2, path, ".unity3d");

            if (streamingFileSizes.ContainsKey(inPath1))
            {
                return true;
            }

            string localPath = string.Format(stringFormat2, AssetConst.localCacheURI, inPath1);

            return FileTool.IsExistFile(localPath);
        }

        /// <summary>
        /// The key is stored exactly as given. InApp lookups append ".unity3d", so an added entry
        /// matches there only if res already carries that suffix.
        /// </summary>
        public void AddDownLoadFile(string res)
        {
            if (streamingFileSizes == null)
            {
                InitAppFiles();
            }
            if (!streamingFileSizes.ContainsKey(res))
            {
                streamingFileSizes.Add(res, "1");
            }
        }

        /// <summary>
        /// Does nothing while the map has not been loaded, and does nothing for names that are
        /// absent.
        /// </summary>
        public void RemoveDownLoadFile(string res)
        {
            if (streamingFileSizes != null && streamingFileSizes.ContainsKey(res))
            {
                streamingFileSizes.Remove(res);
            }
        }
        /// <summary>
        /// Each call parses the resource again and replaces the whole map, which drops any entries
        /// added through AddDownLoadFile.
        /// </summary>
        void InitAppFiles()
        {
            string serverStr = Resources.Load<TextAsset>("streamingFiles").text;
            streamingFileSizes = AssetConst.VerToDic(serverStr);
        }

        /// <summary>
        /// The keys are copied into an array so that DecodeAppNext can walk them by index.
        /// </summary>
        void InitAppFilesEx()
        {
            string serverStr = Resources.Load<TextAsset>("streamingFiles").text;
            streamingFileSizesEx = AssetConst.VerToDic(serverStr);
            streamingFilesEx = new List<string>(streamingFileSizesEx.Keys).ToArray();
            streamingFilesLen = streamingFilesEx.Length;
        }

        /// <summary>
        /// True when the stored marker differs from the installed appShowVersion, for example on a
        /// first run when no marker exists, or after an app upgrade. The decode completion paths
        /// write the marker, and ClearCache deletes it.
        /// </summary>
        bool CheckAppDecode()
        {
            string flg = PlayerPrefs.GetString(LOCAL_APP_DECODE_FLG, null);
            string appVer = installVD.appShowVersion;
            return flg != appVer;
        }

        /// <summary>
        /// Removing splitDownOk forces the split package to be fetched again after the cache is
        /// rebuilt. ClearCache runs before the worker starts, so the unpack writes into an emptied
        /// cache.
        /// </summary>
        void DecodeApp()
        {
            Util.RemoveData("splitDownOk");
            Debug.Log("start decode app obb1");
            mainPath = GooglePlayObbDownloadManager.GetGooglePlayObbDownloader().GetMainOBBPath();
            Debug.Log("start decode app obb2");
            patchPath = GooglePlayObbDownloadManager.GetGooglePlayObbDownloader().GetPatchOBBPath();
            Debug.Log("start decode app obb3");

            decodeapptime = Time.realtimeSinceStartup;
            state = UpdateState.decodeOBB; 
            ClearCache();
            Threader.RunFunc(DeCompressObb, true);
        }

        /// <summary>
        /// Runs on a worker thread and unpacks the main file, then the patch file if there is one,
        /// into the cache. Progress goes through SetProgressPercent. Any exception's stack trace is
        /// parked in _error, which the main thread reports from DecodeObb.
        /// </summary>
        void DeCompressObb() 
        {
            try
            {
                Debug.Log("mainPath = " + mainPath);
                new RarCompress().DeCompress(mainPath, AssetConst.localCacheURI, SetProgressPercent, 1, true);
                if (!String.IsNullOrEmpty(patchPath))
                {
                    Debug.Log("patchPath = " + patchPath);
                    new RarCompress().DeCompress(patchPath, AssetConst.localCacheURI, SetProgressPercent, 1, true);
                }
            }
            catch (Exception ex)
            {
                _error = ex.StackTrace;
            }
            Debug.Log("end decode");
            // Set after both unpacks or after a caught exception. DecodeObb checks _error first,
            // so a failure is reported instead of being treated as success.
            _obbDecoded = true;
        }

        /// <summary>
        /// Opens up to wwwNum reads at once. DecodeAppNext simply returns once the list is
        /// exhausted.
        /// </summary>
        void DecodeAppNexts()
        {
            for (int i = 0; i < wwwNum; i++)
            {
                DecodeAppNext();
            }
        }

        /// <summary>
        /// Each index is requested only once, so the dictionary key, the file name, stays unique.
        /// </summary>
        void DecodeAppNext()
        {
            if (decodeLoadIndex == streamingFilesLen)
            {
                return;
            }
            streamingCurrentFile = streamingFilesEx[decodeLoadIndex];
            WWW www_load = new WWW(string.Format(stringFormat2, AssetConst.www_localStreamURI, streamingCurrentFile));
            _wwwdic.Add(streamingCurrentFile, www_load);
            decodeLoadIndex++;
        }
        /// <summary>
        /// Latched on the main thread once the worker has finished. The next DecodeObb call then
        /// does the completion work, so finishing takes two steps.
        /// </summary>
        bool decodeObb = false;
        // Set by the decode thread once both expansion files are done; the progress alone reaches its
        // total between the main and the patch file.
        volatile bool _obbDecoded = false;
        /// <summary>
        /// Per-step handler for the decodeOBB state. It reports progress only when the progress
        /// changed and more than 30 steps have passed since the last report, so countProg must
        /// climb to 31 first.
        /// </summary>
        void DecodeObb()
        {
            if (decodeObb) {
                // 写入flg
                PlayerPrefs.SetString(LOCAL_APP_DECODE_FLG, installVD.appShowVersion);
                
                // The app show version is written before CheckUpdate, so the next start skips the
                // unpack. ClearCache erases this marker again if the cache is wiped.
                Logger.LogWarning("DeCodeApp:decodeapptime={0}", Time.realtimeSinceStartup - decodeapptime);                
                System.GC.Collect();
                CheckUpdate();
                return;
            }

            if (_fileSize > 0 && _processChange && countProg > 30)
            {
                countProg = 0;
                OnProgress(_processSize, _fileSize);
                _processChange = false;
            }
            countProg++;
            
            if (_error != null)
            {
                OnError(ErrorType.io, _error);
                _error = null;
            }
            else if (_obbDecoded)
            {
                decodeObb = true;
            }

        }

        /// <summary>
        /// Per-step handler for deCodeApp. When decodeNum equals streamingFilesLen it writes the
        /// marker, enters wait and continues with CheckUpdate.
        /// </summary>
        void DeCodeApp()
        {
            if (decodeNum == streamingFilesLen)
            {
                state = UpdateState.wait;
                // 写入flg
                PlayerPrefs.SetString(LOCAL_APP_DECODE_FLG, installVD.appShowVersion);

                Logger.LogWarning("DeCodeApp:decodeapptime={0}", Time.realtimeSinceStartup - decodeapptime);
                System.GC.Collect();
                CheckUpdate();
                return;
            }
            if (onProcess != null)
            {
                onProcess(decodeNum, streamingFilesLen);
            }
            // Works on a snapshot of the keys, walked backwards, because finished entries are
            // removed from _wwwdic inside the loop.
            List<string> plist = new List<string>(_wwwdic.Keys);

            for (int id = plist.Count - 1; id >= 0; id--)
            {
                string key = plist[id];
                WWW www = _wwwdic[key];
                if (www != null && www.isDone)
                {
                    string error = www.error;
                    // A failed read still counts toward decodeNum. It then reports errorCode,
                    // which ends in Clear.
                    if (error != null)
                    {
                        www.Dispose();
                        www = null;
                        _wwwdic.Remove(key);
                        decodeNum++;
                        OnError(ErrorType.io, string.Format(stringFormat3, key, ";", error), UpdateState.errorCode);
                    }
                    else
                    {
                        byte[] bs = www.bytes;
                        www.Dispose();
                        www = null;
                        _wwwdic.Remove(key);
                        // DeCodeFile increments decodeNum. DecodeAppNext then refills the freed
                        // slot, so roughly wwwNum reads stay open.
                        DeCodeFile(bs, key);
                        bs = null;
                        DecodeAppNext();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the file under the same relative name in the cache. In LZ4 mode the expected
        /// output length comes from streamingFileSizesEx and is parsed with int.Parse.
        /// </summary>
        void DeCodeFile(byte[] bs, string streamingCurrentFile)
        {
            string outPth = string.Format(stringFormat2, AssetConst.localCacheURI, streamingCurrentFile);
            if (AssetConst.app_stream_lz4)
            {
                int len = int.Parse(streamingFileSizesEx[streamingCurrentFile]);

                string fileName = System.IO.Path.GetFileName(streamingCurrentFile); 
                string folder = System.IO.Path.GetDirectoryName(streamingCurrentFile);
                fileName = fileName.Substring(2, fileName.Length - 4);

                byte[] con = LZ4Helper.DeCompress(bs, len);

                FileTool.WriteBytesToFile(outPth, con, false);

                con = null;
                // Files of at least 5 * 1024 * 1024 = 5,242,880 bytes trigger a collection right
                // away.
                if (len >= 5 * 1024 * 1024)
                {
                    System.GC.Collect();
                }
            }
            else
            {
                // The LZMA helper writes outPth itself, so its directory is created first.
                FileTool.CreateDirectory(outPth);
                LZMAHelper.DeCompress(bs, outPth);
                if (bs.Length >= 5 * 1024 * 1024)
                {
                    System.GC.Collect();
                }
            }
            ++decodeNum;
        }
        /// <summary>
        /// The remote and local split paths share the relative path from GetAppSpliteUpkPath for
        /// the installed app version.
        /// </summary>
        private string remoteAppSplitURL
        {
            get
            {
                return sourcesUpdateURL + "/And/" + AssetConst.GetAppSpliteUpkPath(installVD.appVersion) + "?v=" + UnityEngine.Random.Range(0f, 100000000f);
            }
        }

        private string localAppSplitURL
        {
            get
            {
                return string.Format(stringFormat2, AssetConst.localCacheURI, AssetConst.GetAppSpliteUpkPath(installVD.appVersion));
            }
        }

        /// <summary>
        /// With updates off or no split app, the split content counts as loaded. Otherwise it
        /// counts as loaded only when the stored split marker equals the installed appShowVersion.
        /// Needs installVD, so it runs after InitLocalVer.
        /// </summary>
        public void InitAppSplitLoaded()
        {
            if (!AssetMgr.useUpdate || !AssetConst.appSplit)
            {
                SetAppSplitLoaded(true);
                return;
            }
            string flg = Util.GetString(LOCAL_APP_SPLIT_FLG);

            string appVer = installVD.appShowVersion;

            SetAppSplitLoaded(flg == appVer);
        }

        public int GetAppVersion()
        {
            return installVD.appVersion;
        }
        private bool appSplitLoaded = false;
        public void SetAppSplitLoaded(bool isSplitLoaded)
        {
            appSplitLoaded = isSplitLoaded;
        }

        public bool AppSplitLoaded()
        {
            return appSplitLoaded;
        }

        /// <summary>
        /// Replaces all callbacks, enters loadAppSplit and discards any earlier split loader. It
        /// then starts a new loader on its own thread. The loader's errors land in _error and its
        /// progress in the shared progress fields, and AppSplitLoading polls both.
        /// </summary>
        public void AppSplitLoad(Action onCompleteDisposeGame, Action<int, int> onProcess, Action<UpdateState> onState, Action<ErrorType, string> onError, int readSleep)
        {
            Debug.Log("AppSplitLoadAppSplitLoadAppSplitLoadAppSplitLoadAppSplitLoad");
            this.onComplete = onCompleteDisposeGame;
            this.onProcess = onProcess;
            this.onState = onState;
            this.onError = onError;

            state = UpdateState.loadAppSplit;
            if (_appSplitLoader != null)
            {
                _appSplitLoader.Clear();
            }
            _appSplitLoader = new WebLoader();
            _appSplitLoader.OnUpdateError = AppSplitError;
            _appSplitLoader.OnUpdateProcess = SetProgressPercent;

            Logger.LogWarning("remoteAppSplitURL:state=" + remoteAppSplitURL);
            Logger.LogWarning("localAppSplitURL:state=" + localAppSplitURL);
            _appSplitLoader.LoadAssets(remoteAppSplitURL, localAppSplitURL, AppSplitOnLoaded, 512, 30, true);

            _appSplitLoader.readSleep = readSleep;
            _processChange = true;

            if (_appSplitLoader != null)
            {
                Threader.RunFunc(_appSplitLoader.ThreadRun, true);
            }
        }

        public void AppSplitLoadPuase(bool val)
        {
            if (_appSplitLoader != null)
            {
                _appSplitLoader.Pause(val);
            }
        }

        /// <summary>
        /// Called from the loader. It only stores the message, so the report happens later on the
        /// main thread.
        /// </summary>
        void AppSplitError(string error)
        {
            _error = error;
        }
        /// <summary>
        /// On success the loader is cleared and set to null. AppSplitLoading treats a null loader
        /// as the signal to start unpacking. A false result changes nothing.
        /// </summary>
        void AppSplitOnLoaded(bool flg)
        {
            if (flg)
            {
                if (_appSplitLoader != null)
                {
                    _appSplitLoader.Clear();
                }
                _appSplitLoader = null;
                _appDecodeDone = false;
                _error = null;
            }
        }
        /// <summary>
        /// Per-step handler for loadAppSplit. On an error it sets the error state, calls onError
        /// with net and clears the loader. Once the loader is null it starts the unpack.
        /// </summary>
        void AppSplitLoading()
        {
            if (_fileSize > 0 && _processChange)
            {
                _processChange = false;
                OnProgress(_processSize, _fileSize);
            }
            if (_error != null)
            {
                state = UpdateState.error;
                if (onError != null)
                {
                    onError(ErrorType.net, _error);
                }
                if (_appSplitLoader != null)
                {
                    _appSplitLoader.Clear();
                }
                _error = null;

            }
            else if (_appSplitLoader == null)
            {
                Logger.LogWarning("AppSplitOnLoaded:_fileSize={0}", _fileSize);
                // Resetting to 0 of 1 keeps AppSplitComplete from seeing equal counts before the
                // unpacker reports its first progress.
                _fileSize = 1;
                _processSize = 0;
                state = UpdateState.deCodeAppSplit;
                _processChange = true;

                Threader.RunFunc(AppSplitDecode);
            }
        }
        /// <summary>
        /// Runs on a worker thread. It unpacks the split package with LZ4, passes _newVersion to
        /// the unpacker and parks any exception's stack trace in _error.
        /// </summary>
        void AppSplitDecode()
        {
            Logger.LogWarning("AppSplitDecode:localUPKURL={0}", AssetConst.localCacheURI);
            try
            {
                PackFolder.Unpack(localAppSplitURL, AssetConst.localCacheURI, SetProgressPercent, LZ4Helper.DeCompress, _newVersion, false, true);
            }
            catch (Exception ex)
            {
                _error = ex.StackTrace;
            }
        }

        /// <summary>
        /// Per-step handler for deCodeAppSplit. Once the processed count equals the total, the next
        /// step deletes the package, writes the split marker, marks the split as loaded and calls
        /// Done.
        /// </summary>
        void AppSplitComplete()
        {
            if (_appDecodeDone)
            {
                Logger.LogWarning("AppSplitComplete:appShowVersion={0}", installVD.appShowVersion);
                FileTool.DeleteFile(localAppSplitURL);
                //写入flg
                Util.SetString(LOCAL_APP_SPLIT_FLG, installVD.appShowVersion);
                appSplitLoaded = true;

                Done();
            }
            else
            {
                if (_fileSize > 0 && _processChange)
                {
                    OnProgress(_processSize, _fileSize);
                    _processChange = false;
                }
                if (_fileSize == _processSize)
                {
                    _appDecodeDone = true;
                }
                if (_error != null)
                {
                    OnError(ErrorType.io, _error);
                    _error = null;
                }
            }
        }

        /// <summary>
        /// With updates on, the audit check starts the chain. With updates off, LoadPreload still
        /// reads the list, but the first Preload step sees useUpdate false and calls Done; an empty
        /// list calls Done at once.
        /// </summary>
        public void StartUpdate(Action OnUpdateComplete, Action<int, int> OnUpdateProcess, Action<UpdateState> onUpdateState, Action<ErrorType, string> OnUpdateError, bool useUpdate, Action<bool> onCheckedUpdate, Action onAppUpdate)
        {
            onComplete = OnUpdateComplete;
            this.onState = onUpdateState;
            onProcess = OnUpdateProcess;
            onError = OnUpdateError;
            this.onCheckedUpdate = onCheckedUpdate;
            this.onAppUpdate = onAppUpdate;

            AssetMgr.useUpdate = useUpdate;
            if (useUpdate)
            {
                StartCheckAudit();
            }
            else
            {
                LoadPreload();
            }
        }
	
        /// <summary>
        /// A split download is needed when the app is split and splitDownOk (default -1) differs
        /// from the installed app version. For example, with app version 12 and no key stored, -1
        /// != 12, so the split is fetched.
        /// </summary>
        private bool IsSplitUpdate()
        {
            if (AssetConst.appSplit && Util.GetInt("splitDownOk", -1) != installVD.appVersion)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The request is only created here. CheckAudit polls it on each step while the state is
        /// checkAudit.
        /// </summary>
        public void StartCheckAudit()
        {
            Debug.Log("start check audit" + remoteAuditVersionURL);
            state = UpdateState.checkAudit;
            _www = new WWW(remoteAuditVersionURL);
        }

        public void StartCheckAuditReserve()
        {
            Debug.Log("start check auditReserve" + remoteAuditVersionURLReserve);
            state = UpdateState.checkAudit;
            _www = new WWW(remoteAuditVersionURLReserve);
        }

        /// <summary>
        /// The first failed request is reported and retried on the reserve host. A second failure
        /// reports errorGetVer. On success, audit mode is on only if the package version equals one
        /// of the comma-separated entries exactly: with "1.0.1,1.0.2" and package "1.0.2" it is on,
        /// and with "1.0.1, 1.0.2" the leading space prevents a match.
        /// </summary>
        public void CheckAudit()
        {
            if (_www != null && _www.isDone)
            {
                string error = _www.error;
                if (error != null)
                {
                    _www.Dispose();
                    _www = null;
                    if (!isUseAuditBackup)
                    {
                        isUseAuditBackup = true;
                        reportCdnError(remoteAuditVersionURL, error);
                        StartCheckAuditReserve();
                    }
                    else
                    {
                        reportCdnError(remoteAuditVersionURLReserve, error);
                        OnError(ErrorType.net, remoteAuditVersionURL + ":" + error, UpdateState.errorGetVer);
                    }
                }
                else
                {
                    string resVer = SDKHelper.instance.GetPackageVersion();
                    // The request is released once its text is read.
                    string auditText = _www.text;
                    _www.Dispose();
                    _www = null;

                    Debug.Log("-------auditText = " + auditText + " package version = " + resVer);
                    // Empty audit text or an unknown package version means normal mode.
                    if (string.IsNullOrEmpty(auditText) || string.IsNullOrEmpty(resVer))
                    {
                        isAudit = false;
                        StartCheckUpdate();
                        return;
                    }
                    string[] versions = auditText.Split(',');
                    for (int i = 0; i < versions.Length; i++)
                    {
                        if (resVer.CompareTo(versions[i]) == 0)
                        {
                            isAudit = true;
                            StartCheckUpdate();
                            return;
                        }
                    }
                    isAudit = false;
                    StartCheckUpdate();
                }
            }
        }

        /// <summary>
        /// Both branches end in CheckUpdate, the unpack path through DecodeObb once the expansion
        /// files are in the cache.
        /// </summary>
        private void StartCheckUpdate()
        {
            Debug.Log("is audit = " + isAudit);
            if (CheckAppDecode())
            {
                DecodeApp();
            }
            else
            {
                CheckUpdate();
            }
        }


        /// <summary>
        /// The split package comes first. After it is unpacked, CodeHandler stores splitDownOk and
        /// calls this again, and the version file is then requested because IsSplitUpdate is false.
        /// </summary>
        private void CheckUpdate()
        {
            state = UpdateState.check;
            if (IsSplitUpdate())
            {
                _isSplitUpdate = true;
                UpdateSplit();
            }
            else
            {
                _www = new WWW(remoteVersionURL);
            }
        }

        private void CheckUpdateReserve()
        {
            state = UpdateState.check;
            _www = new WWW(remoteVersionURLReserve);
        }

        /// <summary>
        /// Sends the failed URL and error as a JSON payload through the SDK, with the code 13.
        /// </summary>
        void reportCdnError(string url, string error)
        {
            cdnSubmitData submitData = new cdnSubmitData();
            submitData.url = url;
            submitData.error = error;
            string extraData = JsonFx.Json.JsonWriter.Serialize(submitData);

            SDKHelper.instance.SubmitExtraData(extraData, 13);
        }

        /// <summary>
        /// Per-step handler for check. It falls back to the reserve host once, and on a second
        /// failure reports errorGetVer. Text after the first "#" goes to luaStr and the part before
        /// it is parsed: for "DATA#abc", luaStr is "abc" and "DATA" is parsed. A parse failure
        /// reports ErrorType.other.
        /// </summary>
        private void VersionHandler()
        {
            if (_www != null && _www.isDone)
            {
                string error = _www.error;
                if (error != null)
                {
                    _www.Dispose();
                    _www = null;
                    if (!_ifUsedReserveHost)
                    {
                        _ifUsedReserveHost = true;
                        reportCdnError(remoteVersionURL, error);
                        CheckUpdateReserve();
                    }
                    else
                    {
                        reportCdnError(remoteVersionURLReserve, error);
                        OnError(ErrorType.net, remoteVersionURL + ":" + error, UpdateState.errorGetVer);
                    }
                    return;
                }
                string serverVers = _www.text;
                _www.Dispose();
                _www = null;
                Logger.LogWarning("VersionHandler:serverVers={0}", serverVers);
                int ind = serverVers.IndexOf("#");
                if (ind > -1)
                {
                    Engine.instance.luaStr = serverVers.Substring(ind + 1, serverVers.Length - (ind + 1));
                    serverVers = serverVers.Substring(0, ind);
                }
                serverVD = new VersionData();
                try
                {
                    serverVD.SetData(serverVers);
                }
                catch (Exception)
                {
                    OnError(ErrorType.other, remoteVersionURL + ",res=" + serverVers);
                    return;
                }

                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    isIosCheckBag = IsIOSCheckBundle(serverVers);

                    if (isIosCheckBag)
                    {
                        LoadPreload();
                        return;
                    }
                }
                _newShowVersion = serverVD.updateShowVersion;
                // A newer app version on the server hands control to onAppUpdate and waits.
                // Without that callback, the resource update continues.
                if (installVD.appVersion < serverVD.appVersion && onAppUpdate != null)
                {
                    state = UpdateState.wait;
                    onAppUpdate();
                    return;
                }
                CalUpdate();
            
                _curDownSize = 0;

                // When onCheckedUpdate is set, the state stays wait, and the caller must then call
                // UpdateNextVersion or LoadPreload itself, since Step does nothing in wait.
                if (_updateSize > 0)
                {
                    Logger.LogWarning("VersionHandler:updateSize={0}", _updateSize);
                    if (onCheckedUpdate != null)
                    {
                        state = UpdateState.wait;
                        onCheckedUpdate(true);
                    }
                    else
                    {
                        UpdateNextVersion();
                    }
                }
                else
                {
                    int maxVer = serverVD.GetMaxVersion();
                    // Raising the number goes through the setter, so the version file is rewritten
                    // even when nothing was downloaded.
                    if (localUpdateVer < maxVer)
                    {
                        localUpdateVer = maxVer;
                    }
                    
                    if (onCheckedUpdate != null)
                    {
                        state = UpdateState.wait;
                        onCheckedUpdate(false);
                    }
                    else
                    {
                        LoadPreload();
                    }
                }
            }
        }
        
        bool IsIOSCheckBundle(string versionStr)
        {
            return false;
        }

        /// <summary>
        /// Besides deleting the cache directory, this removes the show version, decode and split
        /// markers, so none of them still vouches for deleted content.
        /// </summary>
        void ClearCache()
        {
            if (clearCacheFlg)
            {
                return;
            }
            clearCacheFlg = FileTool.DeleteDirectory(AssetConst.localCacheURI, true);
            PlayerPrefs.DeleteKey(LOCAL_SHOW_VERSION_KEY);
            PlayerPrefs.DeleteKey(LOCAL_APP_DECODE_FLG);
            Util.RemoveData(LOCAL_APP_SPLIT_FLG);
            Logger.LogWarning("ClearCache(),path={0},res={1}", AssetConst.localCacheURI, clearCacheFlg);
        }

        private void CalUpdate()
        {
            _updateSize = serverVD.GetUpdateVersionSize(localUpdateVer);
        }

        /// <summary>
        /// Loads through Step in the load state. The loader's errors go straight to OnError, so the
        /// split package has no reserve host.
        /// </summary>
        private void UpdateSplit()
        {
            state = UpdateState.load;
            if (_loader != null)
            {
                _loader.Clear();
            }
            _loader = new WebLoader();
            _loader.OnUpdateError = OnError;
            _loader.OnUpdateProcess = OnProgress;
            _loader.LoadAssets(remoteUPKURL, localUPKURL, OnSplitLoaded, 1024, 30,true);
        }
        
        /// <summary>
        /// An empty package reports a net error with an empty message. Otherwise the progress is
        /// reset to 0 of 1 and ReleaseUpk runs on a worker thread while the code state polls it.
        /// </summary>
        private void OnSplitLoaded(bool flg)
        {
            if (flg)
            {
                if (_loader != null)
                {
                    _loader.Clear();
                }
                _loader = null;
                _error = null;
                _codeDone = false;
                _fileSize = 1;
                _processSize = 0;
                long size = FileTool.GetFileSize(localUPKURL);
                if (size == 0)
                {
                    OnError(string.Empty);
                    return;
                }
                state = UpdateState.code;
                Threader.RunFunc(ReleaseUpk);
            }
        }

        /// <summary>
        /// Adds the previous package's size to _curDownSize, then asks the server data for the
        /// version after localUpdateVer. For local 3 with server versions 4 and 5, it fetches
        /// update.upk3, then update.upk4. Once nextVersion is not positive, it raises the local
        /// number to the maximum, saves the show version and preloads.
        /// </summary>
        public void UpdateNextVersion()
        {
            _curDownSize += _curDowningSize;
            nextVersion = serverVD.GetNextVersion(localUpdateVer);
            _curDowningSize = serverVD.GetVersionSize(nextVersion);
            Logger.LogWarning("UpdateSources:nextVersion={0}", nextVersion);
            if (nextVersion > 0)
            {
                LoadUpdate();
            }
            else
            {
                int maxVer = serverVD.GetMaxVersion();
                if (localUpdateVer < maxVer)
                {
                    localUpdateVer = maxVer;
                }
                SaveShowVersion();
                LoadPreload();
            }
        }



        #region public methods
        public int GetUpdateVersionSize(int ver)
        {
            // The split package is unpacked before the server's versionData is read: no sizes yet.
            return serverVD != null ? serverVD.GetUpdateVersionSize(ver) : 0;
        }

        public int GetNextVer()
        {
            return nextVersion;
        }
        #endregion

        #region state handler

        /// <summary>
        /// Every error path ends in Clear. Clear nulls onState before setting none, so listeners
        /// see the error state but never the reset, and state reads none afterwards.
        /// </summary>
        void OnError(ErrorType type, string error)
        {
            state = UpdateState.error;
            if (onError != null)
            {
                onError(type, error);
            }
            Clear();
        }

        void OnError(string error)
        {
            OnError(ErrorType.net, error);
        }

        /// <summary>
        /// The same as the error variant above, but it sets the given state, such as errorGetVer or
        /// errorCode, in place of plain error.
        /// </summary>
        void OnError(ErrorType type,string error,UpdateState errorType)
        {
            state = errorType;
            if (onError != null)
            {
                onError(type, error);
            }
            Clear();
        }

        void OnProgress(int cur, int total)
        {
            if (onProcess != null)
            {
                onProcess(cur, total);
            }
        }

        /// <summary>
        /// The sum of the sizes of the packages finished before the current one, in the units the
        /// server version data uses.
        /// </summary>
        public long GetCurDownSize()
        {
            return _curDownSize;
        }

        public long GetUpdateTotal()
        {
            return _updateSize;
        }

        public bool IsAudit(){
            return isAudit;
        }

        public void SetAudit(bool flag){
        }

        /// <summary>
        /// Returns the stored show version, or the newest server show version when none is stored.
        /// Before the version check that fallback is empty.
        /// </summary>
        public string GetShowVersion()
        {
            return PlayerPrefs.GetString(LOCAL_SHOW_VERSION_KEY, _newShowVersion);
        }

        public void SaveShowVersion()
        {
            PlayerPrefs.SetString(LOCAL_SHOW_VERSION_KEY, _newShowVersion);
        }

        public string GetShowNewVersion()
        {
            return _newShowVersion;
        }

        /// <summary>
        /// Installed as the primary loader's error handler, so it ignores the message and starts
        /// over from the reserve host with the same local path. Its own errors go to OnError, so
        /// each package gets one retry.
        /// </summary>
        void LoadUpdateReserve(string error)
        {
            state = UpdateState.load;
            if (_loader != null)
            {
                _loader.Clear();
            }
            _loader = new WebLoader();
            _loader.OnUpdateError = OnError;
            _loader.OnUpdateProcess = OnProgress;
            _loader.LoadAssets(remoteUPKURLReserve, localUPKURL, OnLoaded, 1024, 30, true);
        }
        void LoadUpdate()
        {                    
            state = UpdateState.load;
            if (_loader != null)
            {
                _loader.Clear();
            }
            _loader = new WebLoader();

            _loader.OnUpdateError = LoadUpdateReserve;
            _loader.OnUpdateProcess = OnProgress;
            _loader.LoadAssets(remoteUPKURL, localUPKURL, OnLoaded, 1024, 30, true);
        }
        /// <summary>
        /// A file smaller than the size the server lists is treated as incomplete. With 2048
        /// expected and 1000 on disk, it reports a net error with an empty message.
        /// </summary>
        private void OnLoaded(bool flg)
        {
            if (flg)
            {
                if (_loader != null)
                {
                    _loader.Clear();
                }
                _loader = null;
                _error = null;
                _codeDone = false;
                _fileSize = 1;
                _processSize = 0;
                long size = FileTool.GetFileSize(localUPKURL);
                if (size < _curDowningSize)
                {
                    OnError(string.Empty);
                    return;
                }
                state = UpdateState.code;

                Threader.RunFunc(ReleaseUpk);
            }
        }

        //解压
        void ReleaseUpk()
        {
            Logger.LogWarning("ReleaseUpk:localUPKURL={0}", AssetConst.localCacheURI);
            try
            {
                new RarCompress().DeCompress(localUPKURL, AssetConst.localCacheURI, SetProgressPercent, 1,true, _newVersion);
            }
            catch (Exception ex)
            {
                _error = ex.StackTrace;
            }
            
        }


        /// <summary>
        /// Called from worker threads and loaders, so it only updates fields. The per-step handlers
        /// read them and decide when to report or finish.
        /// </summary>
        void SetProgressPercent(int processSize, int fileSize)
        {
            _fileSize = fileSize;
            _processSize = processSize;
            _processChange = true;
        }

        
        /// <summary>
        /// Per-step handler for code. It marks the work done when the processed count equals the
        /// total and acts on the next step. On an error it deletes the package and reports
        /// errorCode.
        /// </summary>
        private void CodeHandler()
        {
            if (_codeDone)
            {
                FileTool.DeleteFile(localUPKURL);
                if (_isSplitUpdate)
                {
                    _isSplitUpdate = false;
                    Util.SetInt("splitDownOk",installVD.appVersion);
                    CheckUpdate();
                }
                else
                {
                    // The new paths are merged before localUpdateVer is assigned, so the setter
                    // saves the merged list with the new number.
                    AddNewVersion();
                    FileTool.DeleteFile(localUPKURL);
                    localUpdateVer = nextVersion;
                    Logger.LogWarning("_codeDone:localUpdateVer={0}", localUpdateVer);
                    UpdateNextVersion();
                }
            }
            else
            {
                if (_fileSize > 0)
                {
                    OnProgress(_processSize, _fileSize);
                }
                if (_fileSize == _processSize)
                {
                     _codeDone=true;
                }
                
                if (_error != null)
                {
                    FileTool.DeleteFile(localUPKURL);
                    OnError(ErrorType.io, _error,UpdateState.errorCode);
                    _error = null;
                }
            }
        }

        /// <summary>
        /// Walks _newVersion backwards and keeps each entry up to its first '.', adding it only if
        /// it is absent: "ui/main.unity3d" becomes "ui/main". Each entry must contain a '.', or
        /// Substring receives -1 and throws.
        /// </summary>
        void AddNewVersion()
        {
            for (int i = _newVersion.Count - 1; i >= 0; i--)
            {
                string tempPath = _newVersion[i];
                int ind = tempPath.IndexOf('.');
                tempPath = tempPath.Substring(0, ind);
                if (!_updateVersion.Contains(tempPath))
                {
                    _updateVersion.Add(tempPath);
                }
            }
            _newVersion.Clear();
        }

        #endregion

        #region preload
        /// <summary>
        /// Uses the preloadFiles bundle from the cache when an update supplied one, and falls back
        /// to the built-in resource otherwise. The list is sorted, so preload order depends only on
        /// its contents.
        /// </summary>
        public void LoadPreload()
        {
            string str = null;
            string name = "preloadFiles";
            AssetBundle ab = CreateFromCache(name);
            if (ab)
            {
                str = (ab.mainAsset as TextAsset).text;
                ab.Unload(true);
            }
            else
            {
                str = Resources.Load<TextAsset>(name).text;
            }
            
            _comFiles = AssetConst.GetComFileList(str);
            Debug.Log("------preload file count = " + _comFiles.Count);
            _comFiles.Sort();
            _preloadCount = _comFiles.Count;
            if (_preloadCount > 0)
            {
                _preloadIndex = 0;
                state = UpdateState.preload;
            }
            else
            {
                Done();
            }
        }

        /// <summary>
        /// Loads one asset per step and reports progress before loading. Three files report 0/3,
        /// 1/3 and 2/3, and Done follows the third load.
        /// </summary>
        void Preload()
        {
            if (!AssetMgr.useUpdate)
            {
                Done();
                return;
            }

            OnProgress(_preloadIndex, _preloadCount);
            string path = _comFiles[_preloadIndex];
            UnityEngine.Object obj = AssetMgr.instance.GetAsset<UnityEngine.Object>(path, AssetType.def, false);
            if (AssetConst.CanUnLoadAsset(path))
            {
                AssetMgr.instance.UnLoadAsset(path, false);
            }            
            Logger.Log("loadPreload:obj={0},path={1},ind={2}", obj, path, _preloadIndex);
            _preloadIndex++;
            if (_preloadIndex == _preloadCount)
            {
                _comFiles = null;
                Done();
            }
        }

        /// <summary>
        /// Fires onComplete once, then drops every callback, so a later phase needs new ones.
        /// </summary>
        void Done()
        {
            state = VersionMgr.UpdateState.done;
            if (onComplete != null)
            {
                onComplete();
            }
            onComplete = null;
            onProcess = null;
            onState = null;
            onError = null;
            onCheckedUpdate = null;
            onAppUpdate = null;

        }

        #endregion

        #region resource load
        /// <summary>
        /// The path must match exactly, without extension, as AddNewVersion stored it.
        /// </summary>
        public bool HasUpdate(string subPath)
        {
            return _updateVersion.Contains(subPath);
        }

        public AssetBundle GetUpdateAssets<T>(string subPath, AssetType type) where T : UnityEngine.Object
        {
            if (!HasUpdate(subPath))
            {
                return null;
            }
          
            AssetBundle ab = CreateFromCache(subPath);
            return ab;
        }

        /// <summary>
        /// Appends ".unity3d" to the path under the cache root. A missing file logs an error and
        /// returns null instead of throwing.
        /// </summary>
        public AssetBundle CreateFromCache(string subPath)
        {
            string outPath = string.Format("{0}{1}{2}", AssetConst.localCacheURI, subPath, ".unity3d");
            if (!FileTool.IsExistFile(outPath))
            {
                Logger.LogError("createFromCache not found:{0}", outPath);
                return null;
            }
            return AssetBundle.CreateFromFile(outPath);
        }

        /// <summary>
        /// Returns only the cache directory URI, not the full file path, and only for updated
        /// paths.
        /// </summary>
        public string GetUpdateAssetsPath(string subPath)
        {
            if (!HasUpdate(subPath))
            {
                return null;
            }
            return AssetConst.www_localCacheURI;
        }

        /// <summary>
        /// Returns false for paths that were never updated, so the caller can load them from
        /// elsewhere.
        /// </summary>
        public bool GetUpdateAssetsAsycn<T>(string subPath, AssetType type, Action<AssetBundle, T> cb, Action<float> progress=null) where T : UnityEngine.Object
        {
            if (!HasUpdate(subPath))
            {
                return false;
            }
            GetAssetAsycn<T>(subPath, AssetConst.www_localCacheURI, type, cb, progress);
            return true;
        }

        public void GetStreamAssetAsycn<T>(string subPath, AssetType type, Action<AssetBundle, T> cb, Action<float> progress = null) where T : UnityEngine.Object
        {
            GetAssetAsycn<T>(subPath, AssetConst.www_localStreamURI, type, cb, progress);
        }
        void GetAssetAsycn<T>(string subPath, string dir, AssetType type, Action<AssetBundle, T> cb, Action<float> progress = null) where T : UnityEngine.Object
        {
            T ret = null;

            string loadPath = string.Format("{0}{1}{2}", dir, subPath, ".unity3d");           
        }


        #endregion

        #region state

        #region webplayer
        /// <summary>
        /// Open reads for DeCodeApp, keyed by file name and removed as they finish.
        /// </summary>
        private Dictionary<string, UnityEngine.WWW> _wwwdic = new Dictionary<string, UnityEngine.WWW>();
        /// <summary>
        /// One request shared by the audit and version checks. Their handlers dispose it and set it
        /// to null once it finishes.
        /// </summary>
        private WWW _www = null;
        private WebLoader _loader = null;
        /// <summary>
        /// Written by worker threads and loader callbacks. The per-step handlers read it and reset
        /// it to null after reporting.
        /// </summary>
        private string _error = null;
        private bool _codeDone = false;
        private int _preloadCount = 0;
        private int _preloadIndex = 0;
        /// <summary>
        /// Paths, without extension, whose bundles are in the cache. It is saved alongside
        /// localUpdateVer and read by HasUpdate.
        /// </summary>
        private List<string> _updateVersion = new List<string>();
        /// <summary>
        /// Filled by the unpackers and moved into _updateVersion by AddNewVersion.
        /// </summary>
        private List<string> _newVersion = new List<string>();
        private List<string> _comFiles;
        private VersionData installVD;  //包里
        private VersionData serverVD;   //服务器
        private long _updateSize = 0;
        private int nextVersion = -1;
        private long _curDownSize = 0;
        private long _curDowningSize = 0;
        bool isAudit = true;
        bool isUseAuditBackup = false;
        int _processSize = 0;
        /// <summary>
        /// Starting at 1 against a processed count of 0 keeps the completion checks false until
        /// real progress arrives.
        /// </summary>
        private int _fileSize = 1;
        private bool _processChange = false;
        private bool _ifUsedReserveHost = false;

        private string _currentShowVersion = string.Empty;
        private string _newShowVersion = string.Empty;

        #endregion

        #region step

        /// <summary>
        /// Besides dropping callbacks and loaders, this empties _updateVersion, so after an error
        /// HasUpdate is false for every path until Init reloads the saved list.
        /// </summary>
        public void Clear()
        {
            onState = null;
            onProcess = null;
            onComplete = null;
            onError = null;
            onCheckedUpdate = null;

            _updateVersion.Clear();
            _newVersion.Clear();
            _www = null;
            if (_appSplitLoader != null)
            {
                _appSplitLoader.Clear();
            }
            _appSplitLoader = null;
            if (_loader != null)
            {
                _loader.Clear();
            }
            _loader = null;
            state = UpdateState.none;
        }


        /// <summary>
        /// InitLocalVer must come before InitAppSplitLoaded, because the split check reads
        /// installVD.
        /// </summary>
        public void Init()
        {
            state = UpdateState.none;
            InitLocalVer();
            InitAppSplitLoaded();
        }


        /// <summary>
        /// Call this once per frame. Each handler polls the work started by the previous phase and
        /// switches state when that work ends.
        /// </summary>
        public void Step()
        {
            switch (state)
            {
                case UpdateState.checkAudit:
                    CheckAudit();
                    break;
                case UpdateState.check:
                    VersionHandler();
                    break;
                case UpdateState.load:
                    if (_loader != null)
                    {
                        _loader.Step();
                    }
                    break;
                case UpdateState.code:
                    CodeHandler();
                    break;
                case UpdateState.preload:
                    Preload();
                    break;
                case UpdateState.deCodeApp:
                    DeCodeApp();
                    break;
                case UpdateState.loadAppSplit:
                    AppSplitLoading();
                    break;
                case UpdateState.deCodeAppSplit:
                    AppSplitComplete();
                    break;
                case UpdateState.decodeOBB:
                    DecodeObb();
                    break;                
                default:
                    break;
            }

        }
        #endregion

        #endregion

        #region obb_decompress
        
        string mainPath = string.Empty;
        string patchPath = string.Empty;
        #endregion

        /// <summary>
        /// The maximum number of reads that DecodeAppNexts opens at once.
        /// </summary>
        int wwwNum = 10;
        float decodeapptime = 0.0f;
        /// <summary>
        /// Steps since the last progress report during the expansion-file unpack.
        /// </summary>
        int countProg = 0;
        WebLoader _appSplitLoader = null;
        private bool _appDecodeDone = false;
        private bool _isSplitUpdate = false;
    }
    
}
