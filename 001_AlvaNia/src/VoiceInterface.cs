/*
 * Singleton wrapper that lets Lua drive the GCloudVoice engine for recording, uploading,
 * speech-to-text and playback of voice messages. Init stores the app id and key, which Login then
 * passes to the engine along with the user id, mode and message length limit. Login also hooks the
 * engine's completion events once and registers with the tick manager so Update polls the engine.
 * Results reach Lua only through the three functions given to SetLuaCallback, so they must be set
 * before an upload, download, playback or recognition finishes. Recordings and downloads share one
 * folder under the temporary cache path.
 */
using UnityEngine;
using AlvaNia.Utils;
using gcloud_voice;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using LuaInterface;
using Core;

public class VoiceInterface : Tick
{
    /// <summary>
    /// Created at class load; the constructor links engine pause and resume to the game's pause and
    /// resume.
    /// </summary>
    private static VoiceInterface _ins = new VoiceInterface();
	/// <summary>
	/// Folder for recordings and downloads; a file id appended to it gives the cache path used by
	/// PlayVoice.
	/// </summary>
	private static string cachePath = Application.temporaryCachePath + "/";
    private IGCloudVoice m_voiceengine = null;
    public static VoiceInterface GetIns(){return _ins;}
    private string _appid = "";
    private string _appKey = "";
	public string s_strLog = String.Empty;
    public string userId = String.Empty;

    public override void Update(float delay)
    {
        if(m_voiceengine != null)
        {
            m_voiceengine.Poll();
        }
    }

    /// <summary>
    /// Both handlers check for null because the engine exists only after Login.
    /// </summary>
    private VoiceInterface()
    {
		Engine.instance.AddPauseDelegate(()=>
		{
            if(m_voiceengine != null)
            {
                m_voiceengine.Pause();
            }
		});
		Engine.instance.AddResumeDelegate(()=>
		{
            if(m_voiceengine != null)
            {
                m_voiceengine.Resume();
            }
		});
    }
    /// <summary>
    /// Id of the last successfully uploaded file.
    /// </summary>
    private string m_fileid;
    public bool isAdd = false;
    /// <summary>
    /// Only stores the credentials for Login; always returns 0.
    /// </summary>
    public int Init(string appid, string appKey)
    {
        _appid = appid;
        _appKey = appKey;

        return 0;
    }

    /// <summary>
    /// Path of the most recent recording, read by RecordStop.
    /// </summary>
    private string filePath;
    private float voiceTime;
    private LuaFunction unloadEnd;          //上传结束回调
    private LuaFunction translateEnd;       //识别结束回调
    private LuaFunction playEnd;            //播放结束回调
    /// <summary>
    /// Set by a successful RecordStart and cleared by RecordStop.
    /// </summary>
    private bool isRecording;
    public void SetLuaCallback(LuaFunction unloadEnd,LuaFunction translateEnd,LuaFunction playEnd)
    {
        this.unloadEnd = unloadEnd;
        this.translateEnd = translateEnd;
        this.playEnd = playEnd;
    }

    /// <summary>
    /// Returns 0 at once when an engine already exists, -1000 when none can be obtained, otherwise
    /// the result of SetAppInfo. Mode 0 is real-time, 1 messages and 2 translation; any other value
    /// leaves the engine's mode unchanged.
    /// </summary>
    public int Login(string uid, int mode = 2, int maxTime = 60000)
    {
        if (m_voiceengine != null)
            return 0;

        m_voiceengine = gcloud_voice.GCloudVoice.GetEngine();

        if (m_voiceengine == null)
        {
            return -1000;
        }
		PlatformDataEnum platform = GameConfig.instance.platformTag;
		m_voiceengine.SetServerInfo("udp://th.voice.gcloudcs.com:8700");
		int ret = m_voiceengine.SetAppInfo(_appid, _appKey, uid);
		m_voiceengine.Init();
        if (0 == mode)
            m_voiceengine.SetMode(GCloudVoiceMode.RealTime); //实时语音
        else if(1 == mode)
            m_voiceengine.SetMode(GCloudVoiceMode.Messages);//消息模式
        else if (2 == mode)
            m_voiceengine.SetMode(GCloudVoiceMode.Translation);//语音识别
		// 申请语音消息权限
        m_voiceengine.ApplyMessageKey(15000);

		m_voiceengine.SetMaxMessageLength(maxTime);

        _AddVoiceDelegate();
		if (!FileTool.IsExistDirectory (cachePath))
			FileTool.CreateDirectory (cachePath);

        return ret;
    }

    /// <summary>
    /// Same setup as Login without the early return, so it reconfigures the engine with a new user
    /// id; event handlers and tick registration are not repeated because isAdd is already set.
    /// </summary>
    public int ReLogin(string uid, int mode = 2, int maxTime = 60000)
    {
        m_voiceengine = gcloud_voice.GCloudVoice.GetEngine();

        if (m_voiceengine == null)
        {
            return -1000;
        }
		PlatformDataEnum platform = GameConfig.instance.platformTag;
		m_voiceengine.SetServerInfo("udp://th.voice.gcloudcs.com:8700");
		int ret = m_voiceengine.SetAppInfo(_appid, _appKey, uid);
		m_voiceengine.Init();
        if (0 == mode)
            m_voiceengine.SetMode(GCloudVoiceMode.RealTime); //实时语音
        else if(1 == mode)
            m_voiceengine.SetMode(GCloudVoiceMode.Messages);//消息模式
        else if (2 == mode)
            m_voiceengine.SetMode(GCloudVoiceMode.Translation);//语音识别
		// 申请语音消息权限
        m_voiceengine.ApplyMessageKey(15000);

		m_voiceengine.SetMaxMessageLength(maxTime);

        _AddVoiceDelegate();
		if (!FileTool.IsExistDirectory (cachePath))
			FileTool.CreateDirectory (cachePath);

        return ret;
    }

    /// <summary>
    /// Guarded by isAdd so handlers are attached and the tick registered only once; without the
    /// guard each login would add another copy of every handler and Lua would be called several
    /// times per event.
    /// </summary>
    private void _AddVoiceDelegate()
    {
        if (isAdd)
            return;
        isAdd = true;
        TickManager.GetIns().Register(this);
        m_voiceengine.OnApplyMessageKeyComplete += delegate(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code)
        {
            if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_MESSAGE_KEY_APPLIED_SUCC)
                Debug.Log("OnApplyMessageKeyComplete ok  " + code);
            else
                Debug.Log("OnApplyMessageKeyComplete error : " + code);
        };
        // On success Lua receives the local path and the server file id; on failure it receives
        // the path, nil and the error code.
        m_voiceengine.OnUploadReccordFileComplete += delegate(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid)
        {
            Debug.Log("OnUploadReccordFileComplete c# callback");
            if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE)
            {
                m_fileid = fileid;
                this.unloadEnd.Call(filepath,m_fileid);

                Debug.Log("OnUploadReccordFileComplete succ, filepath:" + filepath + " fileid len="+ fileid.Length + " fileid:" + fileid+ " fileid len=" + fileid.Length);
            }
            else
            {
                this.unloadEnd.Call(filepath, null,code);
                Debug.Log("OnUploadReccordFileComplete err, filepath:" + filepath + " fileid:" + fileid);
            }
        };
        m_voiceengine.OnDownloadRecordFileComplete += delegate(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid)
        {
            Debug.Log("OnDownloadRecordFileComplete c# callback");
            if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_DONE)
            {
                Debug.Log("OnDownloadRecordFileComplete succ, filepath:" + filepath + " fileid:" + fileid);
                // Plays only the download that matches the latest PlayVoice request; a download
                // that finishes after another play request or a PlayVoiceFile call reports failure
                // to Lua instead.
                if(curPlayVoiceId != null && fileid.Equals(curPlayVoiceId))
                {
                    // The file was saved under the cache path plus file id, so a later PlayVoice
                    // for the same id plays it without downloading.
                    m_voiceengine.StopPlayFile();
                    int realPlayerOutCode = m_voiceengine.PlayRecordedFile(filepath);
                }
                else
                {
                    playEnd.Call(false);
                }
            }
            else
            {
                Debug.Log("OnDownloadRecordFileComplete error");
                playEnd.Call(false);
            }
        };
        m_voiceengine.OnPlayRecordFilComplete += delegate(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string filepath)
        {
            Debug.Log("OnPlayRecordFilComplete c# callback");
            if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_PLAYFILE_DONE)
            {
                Debug.Log("OnPlayRecordFilComplete succ, filepath:" + filepath);
                playEnd.Call(true);
            }
            else
            {
                Debug.Log("OnPlayRecordFilComplete error");
                playEnd.Call(false);
            }
        };
        // Lua receives true, the file id and the text, or false, the file id and the error code.
        m_voiceengine.OnSpeechToText += delegate(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string fileID, string result)
        {
            Debug.Log("OnSpeechToText c# callback");
            if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_STT_SUCC)
            {
                Debug.Log("OnSpeechToText succ, result:" + result);
                translateEnd.Call(true,fileID,result);
            }
            else
            {
                Debug.Log("OnSpeechToText error," + code);
                translateEnd.Call(false,fileID,code);
            }
        };
    }

    #region [ Logout ]
	public static void Logout()
    {
        try
        {

        }
        catch (Exception e)
        {
            Logger.LogError(e);
        }
    }
    #endregion

    #region [Method - RecordStart ]
    /// <summary>
    /// return filePath
    /// </summary>
    /// <returns></returns>
	public string RecordStart()
    {
        // Only one recording at a time. The file name is the current time as a Windows file time,
        // giving a new .amr file in the cache folder per recording. Returns the path on success
        // and the engine's error code as text on failure, so callers must tell a path from a
        // number.
        if(isRecording)
        {
            Debug.Log("RecordStart error : isRecording");
            return null;
        }
        if (m_voiceengine == null)
        {
            Debug.Log("RecordStart error :  voiceEngine is null");
            return null;
        }
		filePath = string.Format("{0}{1}.amr", cachePath, DateTime.Now.ToFileTime());

        int code = m_voiceengine.StartRecording(filePath);

        if(code == 0)
        {
            isRecording = true;
            return filePath;
        }else
            return Convert.ToString(code);
    }
    #endregion

    #region [Method - RecordStop ]
    /// <summary>
    /// filePath,time
    /// </summary>
    /// <returns></returns>
    public string[] RecordStop()
    {
        if (m_voiceengine == null)
        {
            Debug.Log("RecordStop error :  voiceEngine is null");
            return null;
        }

        // Cleared before stopping, so a failed stop still allows a new recording.
        isRecording = false;

        m_voiceengine.StopRecording();
        // Requests parameter type 1, the duration, for the file from the last RecordStart;
        // result[1] holds it as text, e.g. a duration of 3.5 gives "3.5".
        int[] param = { 1 };        //获取参数类型<1 当前录音文件录音时长，单位秒;2 当前录音文件文件大小，单位字节>
        float[] size = new float[1];
        m_voiceengine.GetFileParam(filePath, param, size);
        string[] result = new string[2];
        result[0] = filePath;
        result[1] = Convert.ToString(size[0]);
        return result;
    }
    #endregion

    #region [Method - UnloadVoice ]
    /// <summary>
    /// 上传语音
    /// </summary>
    /// <param name="filePath">上传文件路径</param>
    public void UnloadVoice(string filePath)
    {
        // Completion arrives later through OnUploadReccordFileComplete, which hands the file id to
        // Lua.
        m_voiceengine.UploadRecordedFile(filePath, 15000);
    }
    #endregion

    #region [Method - TranslateVoice ]
    /// <summary>
    /// 语音识别
    /// </summary>
    /// <param name="fileID">文件名</param>
    public void TranslateVoice(string fileID)
    {
        // Works on an uploaded file id; the text arrives through OnSpeechToText.
        m_voiceengine.SpeechToText(fileID, 0, 6000);
    }
    #endregion

    #region [Method - StopPlayVoice ]
    /// <summary>
    /// 停止播放
    /// </summary>
    /// <returns></returns>
    public bool StopPlayVoice()
    {
        if (m_voiceengine == null)
        {
            Debug.Log("StopPlayVoice error :  voiceEngine is null");
            return false;
        }
        m_voiceengine.StopPlayFile();
        return true;
    }
    #endregion


    //下载文件缓存
    private string curPlayVoiceId = null;

    #region [Method - PlayVoice ]
    /// <summary>
    /// 播放文件
    /// </summary>
    /// <param name="fileID">文件地址</param>
    public bool PlayVoice(string fileID)
    {
        if (m_voiceengine == null)
        {
            Debug.Log("PlayVoice error :  voiceEngine is null");
            return false;
        }
        // Cleared first so a download still pending from an earlier request will not start playing
        // when it finishes.
        curPlayVoiceId = null;

        // A file downloaded earlier for this id sits at this path and is played directly;
        // otherwise it is downloaded there and played when the download event sees the matching
        // id. Returns true in both cases, before playback starts.
        string path = VoiceInterface.cachePath + fileID;
        if (FileTool.IsExistFile (path))
        {
            m_voiceengine.StopPlayFile();
            int realPlayerOutCode = m_voiceengine.PlayRecordedFile(path);
        }else
        {
            curPlayVoiceId = fileID;
            m_voiceengine.DownloadRecordedFile(fileID, path, 10000);
        }
        
        return true;
    }
    #endregion

    /// <summary>
    /// 播放本地文件
    /// </summary>
    /// <param name="filePath"></param>
    public bool PlayVoiceFile(string filePath)
    {
        if (m_voiceengine == null)
        {
            Debug.Log("PlayVoiceFile error :  voiceEngine is null");
            return false;
        }
        // Clearing the pending id keeps a finishing download from interrupting this local
        // playback.
        curPlayVoiceId = null;

        m_voiceengine.StopPlayFile();
        int realPlayerOutCode = m_voiceengine.PlayRecordedFile(filePath);
        return true;
    }
}
