/*
 * Runs the startup version and asset update and shows its progress. Init sets the language,
 * initializes the version and asset managers, syncs four update URLs with cached text files, then
 * starts the update. VersionMgr reports back through the Complete, Progress, State, Error,
 * CheckedUpdate and AppUpdate callbacks, which drive a loading panel, send elapsed-time reports
 * through LogHelp and raise Alert or Confirm dialogs. The host must call Step every frame: it
 * polls the app-URL download, runs the two-frame clear-and-restart that CheckedUpdate schedules
 * during a recheck, and otherwise ticks VersionMgr, AssetMgr and Resourcer. Alert and Confirm are
 * static, and each call destroys the previous dialog of its kind.
 */
using UnityEngine;
using Core;
using Core.Utilities;
using I2.Loc;

public class AssetsBehaviour
{
    /// <summary>
    /// Single shared instance, created when the class is first used; the update callbacks all write
    /// to its fields.
    /// </summary>
    public static readonly AssetsBehaviour instance = new AssetsBehaviour();

    /// <summary>
    /// Built from the number as a string; GetAppUrl appends it to "appurl" to pick this channel's
    /// line from the downloaded list.
    /// </summary>
    public static string channelId = 99999 + "";

    /// <summary>
    /// Last state passed to State; Progress uses it to choose how the numbers are formatted.
    /// </summary>
    private VersionMgr.UpdateState currentState = VersionMgr.UpdateState.none;

    private LoadingPanel _loadPanel;
    private VersionMgr vm;
    private AssetMgr am;

    private bool useUpdate = true;

    /// <summary>
    /// Size display settings (suffix, divisor, numeric format) written by SetLoadingTotal and read
    /// by Progress and the size prompt in CheckedUpdate.
    /// </summary>
    private string totalDes;
    private float unit;
    private string unitDes;
    private string state = string.Empty;

    /// <summary>
    /// reUpdate marks a run started by RecheckUpdate, reCheckCB is the callback to run when that
    /// recheck finds nothing, and reClearFlg is the frame countdown that Step consumes.
    /// </summary>
    private bool reUpdate;
    private System.Action reCheckCB;
    private int reClearFlg;

    /// <summary>
    /// Panel depth for Alert and Confirm dialogs: the first value when isupdate is true, the second
    /// otherwise.
    /// </summary>
    public static int alertDepth = 220;
    public static int alertDepth2 = 81;

    /// <summary>
    /// Util.GetTime() divided by 1000, set when a download starts. Zero means no download is in
    /// progress, and State then skips the done and error reports.
    /// </summary>
    private long startUpdateTime;

    /// <summary>
    /// Non-null only while the app-update list is downloading; Step polls it through GetAppUrl.
    /// </summary>
    private WWW _www;

    public void Init(bool useUpdate)
    {
        // Sets MB display before any total is known: 1000 is not below 500, so MB is used, and
        // 1000 is below 10 × 1048576, so two decimals.
        SetLoadingTotal(1000);
        I2.Loc.LocalizationManager.CurrentLanguage = "Thai";
        this.useUpdate = useUpdate;

        vm = VersionMgr.instance;
        am = AssetMgr.instance;

        vm.Init();
        am.Init();

        if (LogHelp.instance)
        {
            LogHelp.instance.SetAppVer(vm.GetShowVersion());
            LogHelp.instance.ActiveGameHttpRequest();
        }

        Debug.Log("assets behaviours " + I2.Loc.LocalizationManager.CurrentLanguage + " code = " + I2.Loc.LocalizationManager.CurrentLanguageCode);
        Debug.Log("assets11---- desc1" + I2.Loc.LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_1"));

        // For each of the four update URLs, the first run writes the built-in value to a cache
        // file, and later runs replace the static value with the file's contents, so the cached
        // file takes precedence.
        string path = AssetConst.localCacheURI + "sourcesUpdateURL.txt";
        if (!FileTool.IsExistFile(path))
        {
            FileTool.WriteAllText(path, VersionMgr.sourcesUpdateURL, false);
        }
        else
        {
            VersionMgr.sourcesUpdateURL = FileTool.ReadAllText(path, null);
        }

        path = AssetConst.localCacheURI + "versionFileURL.txt";
        if (!FileTool.IsExistFile(path))
        {
            FileTool.WriteAllText(path, VersionMgr.versionFileURL, false);
        }
        else
        {
            VersionMgr.versionFileURL = FileTool.ReadAllText(path, null);
        }

        path = AssetConst.localCacheURI + "sourcesUpdateURLReserve.txt";
        if (!FileTool.IsExistFile(path))
        {
            FileTool.WriteAllText(path, VersionMgr.sourcesUpdateURLReserve, false);
        }
        else
        {
            VersionMgr.sourcesUpdateURLReserve = FileTool.ReadAllText(path, null);
        }

        path = AssetConst.localCacheURI + "versionFileURLReserve.txt";
        if (!FileTool.IsExistFile(path))
        {
            FileTool.WriteAllText(path, VersionMgr.versionFileURLReserve, false);
        }
        else
        {
            VersionMgr.versionFileURLReserve = FileTool.ReadAllText(path, null);
        }

        // Must come last so VersionMgr starts with the URLs read from the cache.
        StartUpdate();
    }

    public VersionMgr GetVersionMgr()
    {
        return vm;
    }

    //------------version----
    public int GetLocalUpdateVer()
    {
        return vm.localUpdateVer;
    }

    //------------version end ----

    //----update----

    void StartUpdate()
    {
        OnDecodeFont();

        // Building the load panel (inside OnDecodeFont) comes before the update, so State and
        // Progress have a panel to write to.
        vm.StartUpdate(new System.Action(Complete), new System.Action<int, int>(Progress), new System.Action<VersionMgr.UpdateState>(State), new System.Action<VersionMgr.ErrorType, string>(Error), useUpdate, new System.Action<bool>(CheckedUpdate), new System.Action(AppUpdate));
        // Runs after the update has been started, so it needs the panel created in OnDecodeFont.
        if (_loadPanel != null)
        {
            _loadPanel.CheckAudit();
        }
    }

    //异步加载字体
    void OnDecodeFont()
    {
        Debug.Log("ondecode font");
        if (useUpdate)
        {
            // Font loading is requested only when updates are enabled; the returned asset is not
            // kept here.
            am.GetAsset<Font>("Font/Font", AssetType.font, false);
        }
        CreateLoadPanel();
    }

    /// <summary>
    /// Re-runs the update check while the game is running. With updates disabled, the callback runs
    /// at once. Otherwise reUpdate sends CheckedUpdate down its recheck branch, and the update is
    /// always started with useUpdate true.
    /// </summary>
    public void RecheckUpdate(System.Action cb)
    {
        if (!useUpdate)
        {
            if (cb != null)
                cb();
            return;
        }
        CreateLoadPanel();
        reUpdate = true;
        reCheckCB = cb;
        vm.StartUpdate(new System.Action(Complete),
                        new System.Action<int, int>(Progress),
                        new System.Action<VersionMgr.UpdateState>(State),
                        new System.Action<VersionMgr.ErrorType, string>(Error),
                        true,
                        new System.Action<bool>(CheckedUpdate),
                        new System.Action(AppUpdate)
                        );
    }

    /// <summary>
    /// Asks the user to update the app. OK starts a WWW download of vm.appUpdateURL, which Step
    /// then polls through GetAppUrl; cancel quits.
    /// </summary>
    private void AppUpdate()
    {
        Confirm(LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_1"),
                            LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_2"),
                            LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_3"),
                            () =>
                            {
                                _www = new WWW(vm.appUpdateURL);
                            }, //取消退出
                            () =>
                            {
                                Application.Quit();
                            }, true);
    }

    private void GetAppUrl()
    {
        // Called every frame until the request finishes; error and text are read before Dispose
        // because the request is unusable afterwards.
        if (!_www.isDone)
            return;
        string err = _www.error;
        string text = _www.text;
        _www.Dispose();
        _www = null;
        if (err != null)
        {
            Logger.LogError("GetAppUrl.error:" + vm.appUpdateURL + ":" + err);
            string msgText = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_4");
            // The alert's button asks again; the app quits only from that prompt's cancel.
            Alert(LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_5"), msgText, AppUpdate, true);
            return;
        }
        // Takes the first line that begins with "appurl" plus channelId and keeps everything after
        // its first '='. For example, "appurl99999=X" gives "X"; a matching line with no '=' gives
        // the whole line, because IndexOf returns -1.
        string[] strArr = text.Split('\n');
        string appUrl = null;
        for (int i = 0; i < strArr.Length; i++)
        {
            string line = strArr[i];
            if (line.IndexOf("appurl" + channelId) == 0)
            {
                appUrl = line.Substring(line.IndexOf('=') + 1);
                break;
            }
        }
        Debug.Log(appUrl + "___" + channelId);
        if (appUrl != null)
            Application.OpenURL(appUrl);
        // The app quits whether or not a URL was found; with no match, nothing is opened first.
        Application.Quit();
    }

    //----update end----

    //----app----
    public string GetClientVersion()
    {
        return vm != null ? vm.GetShowVersion() : "--";
    }

    public void CreateLoadPanel()
    {
        Debug.Log("create loadpanel " + _loadPanel);
        // Unity's object test is also false for a destroyed panel, so a new one is built in that
        // case too. Otherwise an existing panel is reused.
        if (!_loadPanel)
        {
            GameObject go = SplashPanelHelper.GetUI("MAIN/UI_LoadPanel");
            _loadPanel = go.GetComponent<LoadingPanel>();
            _loadPanel.isNormalLoader = false;
            Debug.Log("create loadpanel1111111 " + _loadPanel + " g = " + go);
        }
    }

    public void DestroyLoadPanel()
    {
        Debug.Log("destory load panel " + _loadPanel);
        if (_loadPanel)
        {
            GameObject.Destroy(_loadPanel.gameObject);
            // Unloads the panel asset along with the object, and clears the field so the next
            // CreateLoadPanel builds a fresh one.
            am.UnLoadAsset("MAIN/UI_LoadPanel", true, 1);

            _loadPanel = null;
        }
    }

    public bool AppSplitLoaded()
    {
        return vm.AppSplitLoaded();
    }

    /// <summary>
    /// Passes the split loading to VersionMgr and casts the enum state and error type to int before
    /// forwarding them to callers that use plain ints.
    /// </summary>
    public void AppSplitLoad(System.Action onComplete, System.Action<int, int> onProcess, System.Action<int> onState, System.Action<int, string> onError, int readSleep)
    {
        vm.AppSplitLoad(onComplete, onProcess, (VersionMgr.UpdateState st) =>
        {
            onState((int)st);
        }, (VersionMgr.ErrorType t, string msg) =>
        {
            onError((int)t, msg);
        }, readSleep);
    }

    public void AppSplitLoadPuase(bool val)
    {
        vm.AppSplitLoadPuase(val);
    }

    public bool InAppSource(string path)
    {
        return vm.InAppSource(path);
    }

    public void Step()
    {
        if (_www != null)
        {
            GetAppUrl();
        }
        // CheckedUpdate sets the countdown to 2. On the next frame it drops to 1 and ClearGame
        // runs; on the frame after, it drops to 0 and ReStartGame runs. On both frames the
        // managers are not ticked.
        if (reClearFlg > 0)
        {
            --reClearFlg;
            if (reClearFlg == 1)
            {
                ClearGame();
            }
            else if (reClearFlg == 0)
            {
                ReStartGame();
            }
            return;
        }
        if (vm != null)
        {
            vm.Step();
        }
        if (am != null)
        {
            am.Step();
        }
        Resourcer.Step();
    }

    private void Clear()
    {
        Engine.instance.ClearGame(0);
        am.Clear();
        Threader.Clear();
    }

    private void OnApplicationQuit()
    {
        Clear();
    }

    //reupdate
    private void CheckedUpdate(bool hasUpdate)
    {
        reClearFlg = 0;
        if (!hasUpdate)
        {
            // With nothing to download, a first run goes on to preload, and a recheck closes the
            // panel and runs its callback once.
            if (!reUpdate)
            {
                vm.LoadPreload();
            }
            else
            {
                DestroyLoadPanel();
                if (reCheckCB != null)
                {
                    reCheckCB();
                    reCheckCB = null;
                }
            }
            return;
        }

        // An update found during a recheck clears the camera and schedules the two-frame clear and
        // restart in Step instead of downloading in place.
        if (reUpdate)
        {
            Scene.instance.ClearCamera();
            reClearFlg = 2;
            return;
        }

        long total = vm.GetUpdateTotal();
        SetLoadingTotal(total);

        // Downloads without asking when the total divided by 1024 is under 500 or the device is on
        // Wi-Fi. For example, a total of 400000 gives 390, so no prompt appears; otherwise a
        // Confirm shows the size, and declining quits.
        if (total / 1024 < 500 || Util.IsWifi)
        {
            UpdateSources();
        }
        else
        {
            Confirm(LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_6"),
                                LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_7") + (total / unit).ToString(unitDes) + totalDes,
                                LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_8"),
                                () =>
                                {
                                    UpdateSources();
                                }, //取消退出
                                () =>
                                {
                                    Application.Quit();
                                }, true);
        }
    }

    void UpdateSources()
    {
        // Records the start time and sends the first report with code 0 and zero elapsed time
        // before the download begins.
        startUpdateTime = Util.GetTime() / 1000;
        LogHelp.instance.UpdateVersionHttpRequest(startUpdateTime, 0, 0);
        vm.UpdateNextVersion();
    }

    /// <summary>
    /// Loads the "Loading" scene and clears engine, asset and thread state. reUpdate is reset so
    /// the restarted run's CheckedUpdate takes the first-run path.
    /// </summary>
    void ClearGame()
    {
        DestroyLoadPanel();
        Application.LoadLevel("Loading");
        Clear();
        reUpdate = false;
    }

    /// <summary>
    /// Restores the camera cleared in CheckedUpdate, then repeats the whole startup update,
    /// including the font request and panel creation.
    /// </summary>
    void ReStartGame()
    {
        Scene.instance.RevertCamera();
        //----restart ---
        StartUpdate();
    }

    /// <summary>
    /// Picks the size units. Below 500 it uses KB with a 1024 divisor and default formatting;
    /// otherwise MB with a 1048576 divisor, two decimals below 10485760 and one decimal above. For
    /// example, 5000000 shows as 4.77MB and 20000000 as 19.1MB.
    /// </summary>
    private void SetLoadingTotal(long val)
    {
        if (val < 500)
        {
            totalDes = "KB";
            unit = 1024f;
            unitDes = string.Empty;
        }
        else
        {
            unit = 1048576f;
            if (val < 10 * unit)
            {
                unitDes = "F2";
            }
            else
            {
                unitDes = "F1";
            }

            totalDes = "MB";
        }
    }

    /// <summary>
    /// Turns each update state into localized panel text. The check, load and preload states also
    /// refresh the panel's audit flag and version numbers. Most states send LogHelp a code with the
    /// seconds since startUpdateTime: 0 for check, 10 for code, 11 for decoding, 1 for done, -1 for
    /// error and errorGetVer, and -11 for errorCode.
    /// </summary>
    private void State(VersionMgr.UpdateState s)
    {
        currentState = s;
        long curTime = Util.GetTime() / 1000;
        switch (currentState)
        {
            case VersionMgr.UpdateState.check:
            case VersionMgr.UpdateState.checkAudit:
                state = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_9");

                if (_loadPanel)
                {
                    _loadPanel.setAuditState(vm.IsAudit());
                    _loadPanel.SetVersion(vm.GetShowVersion(), vm.GetShowNewVersion());
                }

                LogHelp.instance.UpdateVersionHttpRequest(startUpdateTime, 0, (int)(curTime - startUpdateTime));

                break;
            case VersionMgr.UpdateState.load:
                state = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_10");

                if (_loadPanel)
                {
                    _loadPanel.setAuditState(vm.IsAudit());
                    _loadPanel.SetVersion(vm.GetShowVersion(), vm.GetShowNewVersion());
                }

                break;
            case VersionMgr.UpdateState.code:
                state = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_11");

                LogHelp.instance.UpdateVersionHttpRequest(startUpdateTime, 10, (int)(curTime - startUpdateTime));
                break;
            case VersionMgr.UpdateState.deCodeApp:
            case VersionMgr.UpdateState.decodeOBB:
                LogHelp.instance.UpdateVersionHttpRequest(startUpdateTime, 11, (int)(curTime - startUpdateTime));
                state = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_12");
                break;
            case VersionMgr.UpdateState.preload:
                state = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_13");

                if (_loadPanel)
                {
                    _loadPanel.setAuditState(vm.IsAudit());
                    _loadPanel.SetVersion(vm.GetShowVersion(), vm.GetShowNewVersion());
                }

                break;
            case VersionMgr.UpdateState.done:
                state = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_14");

                if (LogHelp.instance)
                {
                    LogHelp.instance.SetAppVer(vm.GetShowVersion());
                }

                // Done and error reports are sent only while a download started by UpdateSources
                // is still in progress.
                if (startUpdateTime > 0)
                {
                    LogHelp.instance.UpdateVersionHttpRequest(startUpdateTime, 1, (int)(curTime - startUpdateTime));
                }

                break;
            case VersionMgr.UpdateState.error:
                state = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_15");

                if (startUpdateTime > 0)
                {
                    LogHelp.instance.UpdateVersionHttpRequest(startUpdateTime, -1, (int)(curTime - startUpdateTime));
                }

                break;
            case VersionMgr.UpdateState.errorGetVer:
                state = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_16");

                if (startUpdateTime > 0)
                {
                    LogHelp.instance.UpdateVersionHttpRequest(startUpdateTime, -1, (int)(curTime - startUpdateTime));
                }

                break;
            case VersionMgr.UpdateState.errorCode:
                state = LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_17");

                if (startUpdateTime > 0)
                {
                    LogHelp.instance.UpdateVersionHttpRequest(startUpdateTime, -11, (int)(curTime - startUpdateTime));
                }

                break;
        }

        // States not listed in the switch leave the previous text, and the panel shows it again.
        if (_loadPanel)
        {
            _loadPanel.SetLoading(state);
        }
    }

    private void Progress(int cur, int total)
    {
        // A zero total would make every ratio below divide by zero, so such reports are dropped.
        if (total == 0)
            return;
        string desc = string.Empty;
        switch (currentState)
        {
            case VersionMgr.UpdateState.load:
                // For loading, the passed total is replaced by the whole update size, clamped to
                // at least 1, and the manager's current download size is added to cur. For
                // example, 1000000 + 1621440 out of 5242880 gives a slider of 0.5 and text
                // "2.50/5.00MB".
                long sizeTotal = vm.GetUpdateTotal();
                total = (int)sizeTotal;

                total = total <= 0 ? 1 : total;

                cur += (int)vm.GetCurDownSize();

                if (_loadPanel)
                {
                    _loadPanel.SetSliderValue((1f*cur) / total);
                }

                desc = string.Format("{0}{1}/{2}{3}", state, (cur / unit).ToString(unitDes), (total / unit).ToString(unitDes), totalDes);
                break;
            case VersionMgr.UpdateState.code:
                int ver = vm.GetNextVer();
                // Byte progress is shown only when the next version reports no size; otherwise the
                // label shows just the state text.
                if (vm.GetUpdateVersionSize(ver) <= 0)
                {
                    if (_loadPanel)
                    {
                        _loadPanel.SetSliderValue((1f*cur)/total);
                    }
                    desc = string.Format("{0}{1}/{2}{3}", state, (cur / unit).ToString(unitDes), (total / unit).ToString(unitDes), totalDes);
                }
                else
                {
                    desc = state;
                }
                break;
            case VersionMgr.UpdateState.preload:
                if (_loadPanel)
                {
                    _loadPanel.SetSliderValue(((1f*cur)/total));
                }

                desc = string.Format("{0}{1}/{2}", state, cur, total);
                break;
            case VersionMgr.UpdateState.deCodeApp:
            case VersionMgr.UpdateState.decodeOBB:
                if (_loadPanel)
                {
                    _loadPanel.SetSliderValue(1f * cur / total);
                }

                // Floored percentage: cur 3 of total 8 gives 37.5, shown as 37%.
                desc = string.Format("{0}{1}{2}", state, (int)System.Math.Floor(100 * (cur * 1f / total)), "%");
                break;
        }

        // In states without a case, desc stays empty, so the label is cleared.
        if (_loadPanel)
        {
            _loadPanel.SetLoading(desc);
        }
    }

    private void Error(VersionMgr.ErrorType type, string error)
    {
        Logger.LogError("VersionBehaviour.error:" + error);
        // Network errors get one message and other types a second one, but ErrorType.other shows
        // the raw error string instead.
        string msgText = type == VersionMgr.ErrorType.net ? LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_18") : LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_19");
        if (type == VersionMgr.ErrorType.other)
        {
            msgText = error;
        }
        // The alert's OK runs the full update again; the panel is reused if it still exists.
        Alert(LocalizationManager.GetTermTranslation("AssetsBehaviour/desc_20"), msgText, StartUpdate, true);
    }

    private void Complete()
    {
        // Closes the panel and starts the engine. Resetting startUpdateTime stops later done or
        // error states from sending download reports.
        DestroyLoadPanel();
        Engine.instance.StartUp();
        startUpdateTime = 0;
    }

    private static GameObject alertGo = null;

    /// <summary>
    /// Shows a one-button dialog on the top UI layer and replaces any earlier alert.
    /// </summary>
    public static void Alert(string title, string msg, System.Action onOk, bool isupdate)
    {
        if (alertGo)
        {
            GameObject.Destroy(alertGo);
        }
        GameObject go = Resourcer.Get("MAIN", "UI_LoadConfirmPanel", Scene.instance.uiLayer2DTop);
        go.transform.Find("trsContent/txt_title").GetComponent<UILabel>().text = title;
        go.transform.Find("trsContent/txt_label").GetComponent<UILabel>().text = msg;
        go.GetComponent<UIPanel>().depth = isupdate ? AssetsBehaviour.alertDepth : AssetsBehaviour.alertDepth2;

        // The counter is captured per dialog, so five clicks on the title of the same dialog open
        // the log panel and start the count again.
        int logFlg = 0;
        go.transform.Find("trsContent/txt_title").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                ++logFlg;
                if (logFlg == 5)
                {
                    Engine.instance.ShowLogPanel();
                    logFlg = 0;
                }
            }));
        //确定
        go.transform.Find("trsContent/btn_ok").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            // The dialog is destroyed before onOk runs, so a callback that opens another alert is
            // not affected by it.
            GameObject.Destroy(go);
            if (onOk != null)
            {
                onOk();
            }
        }));

        //取消退出
        go.transform.Find("trsContent/btn_close").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            // Closing only destroys the dialog; no callback runs.
            GameObject.Destroy(go);
        }));

        alertGo = go;
    }

    private static GameObject confirmGo = null;

    /// <summary>
    /// Same layout and title-click counter as Alert, but with a second message line, a cancel
    /// callback and optional replacement button labels; a null text keeps the prefab's label.
    /// </summary>
    public static void Confirm(string title, string msg, string msg2, System.Action onOk, System.Action onCancel, bool isupdate, string okText = null, string cancelText = null)
    {
        if (confirmGo)
        {
            GameObject.Destroy(confirmGo);
        }
        GameObject go = Resourcer.Get("MAIN", "UI_LoadConfirmPanel2", Scene.instance.uiLayer2DTop);
        go.transform.Find("trsContent/txt_title").GetComponent<UILabel>().text = title;
        go.transform.Find("trsContent/txt_label").GetComponent<UILabel>().text = msg;
        go.transform.Find("trsContent/txt_label2").GetComponent<UILabel>().text = msg2;
        go.GetComponent<UIPanel>().depth = isupdate ? AssetsBehaviour.alertDepth : AssetsBehaviour.alertDepth2;

        int logFlg = 0;
        go.transform.Find("trsContent/txt_title").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            ++logFlg;
            if (logFlg == 5)
            {
                Engine.instance.ShowLogPanel();
                logFlg = 0;
            }
        }));

        //确定
        go.transform.Find("trsContent/btn_ok").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            GameObject.Destroy(go);
            if (onOk != null)
            {
                onOk();
            }
        }));

        //取消退出
        go.transform.Find("trsContent/btn_cancel").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            GameObject.Destroy(go);
            if (onCancel != null)
            {
                onCancel();
            }
        }));

        if (okText != null)
        {
            go.transform.Find("trsContent/btn_ok/Label").GetComponent<UILabel>().text = okText;
        }

        if (cancelText != null)
        {
            go.transform.Find("trsContent/btn_cancel/Label").GetComponent<UILabel>().text = cancelText;
        }

        confirmGo = go;
    }

    /// <summary>
    /// Also clears the static field, which Alert never does for its own dialog.
    /// </summary>
    public static void CloseConfirm()
    {
        if (confirmGo != null)
        {
            GameObject.Destroy(confirmGo);
            confirmGo = null;
        }
    }
}
