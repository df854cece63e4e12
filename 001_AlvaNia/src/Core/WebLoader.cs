/*
 * Downloads a URL into a file and resumes a partial file when it can. FPointDown opens the file,
 * requests the missing byte range and prepares the response stream. Step is called repeatedly, by
 * ThreadRun on a worker thread or by the caller; each call reads one buffer, or finishes by
 * invoking the completion callback with success or failure. The loading, isDone and error flags
 * steer Step. lockObj keeps ThreadRun's Steps apart from Clear and Pause. Call LoadAssets first,
 * and call StartLoad when immediatelyStart is false.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;

namespace Core
{
public class WebLoader : IClear
{
	private HttpWebRequest _request;
	private HttpWebResponse _response;
	private Stream _responesStream;
	private FileStream _fileStream;
	private Action<bool> _onComplete;
	private byte[] _bufferBytes;
	private int _bufferSize;
	/// <summary>
	/// The number of erroring Step calls to wait before an error is reported and the download ends;
	/// _errorDelay counts them.
	/// </summary>
	private int _loadGap = 10;
	private int _errorDelay;

	public int timeout = 10000;
	public int readSleep = 300;

	public Action<int, int> OnUpdateProcess;//(curLen,totalLen)
	public Action<string> OnUpdateError;

	private object lockObj = new object();

	public string error { get; private set; }

	public bool isDone { get; private set; }

	public long countLength { get; private set; }

	public long currentLength { get; private set; }

	public WebLoader()
	{
	}

	private static bool _inited = false;
	/// <summary>
	/// Clamps the limit to at least 1 and sets the process-wide connection limit. It installs a
	/// certificate callback that accepts only certificates with no SSL policy errors. LoadAssets
	/// calls it with 5 if it was never called.
	/// </summary>
	public static void InitWebRequest(int limitConnection)
	{

		if (limitConnection < 1)
		{
			limitConnection = 1;
		}

		if (ServicePointManager.DefaultConnectionLimit != limitConnection)
		{
			ServicePointManager.DefaultConnectionLimit = limitConnection;
		}

		_inited = true;
		ServicePointManager.ServerCertificateValidationCallback = TrustCertificate;
	}

	static bool TrustCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
	{
		return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
	}

	private bool loading;
	private string uri;
	private string saveFile;
	/// <summary>
	/// bufferSize is in KiB; the default of 1024 gives a 1,048,576-byte read buffer.
	/// </summary>
	public void LoadAssets(string url, string savePath, Action<bool> onComplete, int bufferSize = 1024, int loadGap = 30, bool immediatelyStart = true)
	{
		if (!_inited)
		{
			InitWebRequest(5);
		}
		uri = url;
		saveFile = savePath;
		_onComplete = onComplete;
		_loadGap = loadGap;
		_bufferSize = bufferSize * 1024;
		if (immediatelyStart)
		{
			StartLoad();
		}
	}

	private bool _isStart = false;
	public void StartLoad()
	{
		if (!_isStart)
		{
			_isStart = true;
			FPointDown();
		}
	}

	/// <summary>
	/// 点下载
	/// </summary>
	private void FPointDown()
	{
		loading = true;
		isDone = false;
		error = null;
		currentLength = 0;
		// The number of bytes already on disk, which becomes the resume offset.
		long fileLen = 0;
		if (File.Exists(saveFile))
		{
			_fileStream = File.OpenWrite(saveFile);
			fileLen = _fileStream.Length;
		}
		else
		{
			string dir = Path.GetDirectoryName(saveFile);
			if (!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			_fileStream = new FileStream(saveFile, FileMode.Create);
		}

		try{
			_request = (HttpWebRequest)WebRequest.Create(uri);
			_request.Timeout = timeout;
			_request.Proxy = null;
			_request.ReadWriteTimeout = timeout;
			_request.ServicePoint.ConnectionLimit = ServicePointManager.DefaultConnectionLimit;
		}catch(Exception ex){
			Close();
			Err("--create--", ex);
			return;
		}

		try{
			if (fileLen > 0)
			{
				_request.AddRange((int)fileLen);
			}
			_response = (HttpWebResponse)_request.GetResponse();
		}catch(WebException ex){
			// A range past the file's end (416) means the file is already whole, a finished
			// download; other HTTP error statuses are errors.
			if (ex.Status == WebExceptionStatus.ProtocolError && ex.Response != null && (int)((HttpWebResponse)ex.Response).StatusCode == 416)
			{
				Logger.LogWarning(string.Format("load completed:uri={0},fileLen={1}",uri,fileLen));
				isDone = true;
				Close();
				if (_onComplete != null)
				{
					_onComplete(true);
				}
				loading = false;
			}else{
				Close();
				Err("--" + ex.Status + "--", ex, true);
			}
			return;
		}catch(Exception ex){
			Close();
			Err("--GetResponse--", ex);
			return;
		}
		
		try{
			countLength = _response.ContentLength;


			// A resume is rejected unless the status is 200 or 206, and any download is rejected
			// when the length is unknown (-1). The partial file is closed and deleted, so the next
			// attempt starts again from the beginning.
			if ((fileLen > 0 && (int)_response.StatusCode != 206 && (int)_response.StatusCode != 200)|| countLength < 0)
			{
				Close();
				if (File.Exists(saveFile))
				{
					File.Delete(saveFile);
				}
				Err("--ContentLength=" + countLength + ",fileLen=" + fileLen, null, true);
				return;
			}


			_responesStream = _response.GetResponseStream();
			// A 200 to a resume carries the whole file, which then replaces the partial one.
			if (fileLen > 0 && (int)_response.StatusCode == 200)
			{
				_fileStream.SetLength(0);
				fileLen = 0;
			}
			// File.OpenWrite starts at position 0, so this places writing just after the kept
			// bytes.
			_fileStream.Seek(fileLen, SeekOrigin.Current);
		}catch(Exception ex){
			Close();
			Err("--GetResponseStream--", ex, true);
			return;
		}
		
		// The total is the remaining length plus the kept bytes; for example, 400 bytes on disk
		// and a 206 with ContentLength 600 give 1000.
		countLength += fileLen;
		_bufferBytes = new byte[_bufferSize];
	}

	public void ThreadRun()
	{
		while (uri != null)
		{
			lock (lockObj)
			{
				Step();
			}
			//执行过快，线程的执行会卡主Unity，导致Step没机会执行
			//0.3秒下载一次
			if (readSleep > 0)
			{
				System.Threading.Thread.Sleep(readSleep);
			}
		}
	}

	public void Step()
	{
		if (!loading)
		{
			return;
		}

		if (error != null)
		{
			//检测是否已经下载完毕，系统网络问题导致报错
			if (File.Exists(saveFile))
			{
				var fileLen = FileTool.GetFileSize(saveFile);
				if (fileLen > 0 && countLength == fileLen)
				{
					isDone = true;
					error = null;
				}
			}
		}


		if (error != null)
		{
			// Fires on the (_loadGap+1)th erroring Step. With loadGap 30 and readSleep 300 ms,
			// that is about 9.3 s. Meanwhile a file found complete on disk can still clear the
			// error.
			if (_errorDelay++ == _loadGap)
			{
				_errorDelay = 0;
				if (OnUpdateError != null)
				{
					OnUpdateError(error);
				}
				Close();
				if (_onComplete != null)
				{
					error = null;
					_onComplete(false);
					loading = false;
				}
			}
		}
		else if (isDone)
		{
			Close();
			if (_onComplete != null)
			{
				_onComplete(true);
			}
			loading = false;
		}
		else
		{
			Read();
		}
	}

	private void Read()
	{
		int count = 0;
		if (currentLength < countLength)
		{
			try
			{
				count = _responesStream.Read(_bufferBytes, 0, _bufferSize);
			}
			catch (Exception ex)
			{
				Close();
				Err("--read--", ex);
				return;
			}

			if (count > 0)
			{
				_fileStream.Write(_bufferBytes, 0, count);
			}
			else
			{
				// The server closed the body before the whole length came.
				Close();
				Err("--read--end", null);
				return;
			}
			// Taken from the file length, so progress includes resumed bytes.
			currentLength = _fileStream.Length;

			if (OnUpdateProcess != null)
			{
				OnUpdateProcess((int)currentLength, (int)countLength);
			}
			if (currentLength >= countLength)
			{
				isDone = true;
			}
		}
		else
		{
			isDone = true;
		}
	}

	private void Err(string str, Exception e, bool report = false)
	{
		error = e != null ? e.Message : str;
		isDone = true;
	}
	private void Close()
	{
		try
		{
			if (_fileStream != null)
			{
				_fileStream.Close();
			}
			if (_responesStream != null)
			{
				_responesStream.Close();
			}
			if (_response != null)
			{
				_response.Close();
			}
			if (_request != null)
			{
				_request.Abort();
			}
		}
		catch (Exception ex)
		{
			Logger.LogError(string.Format("WebLoader.Clear,msg={0}",ex.Message));
		}
	
		_request = null;
		_response = null;
		_responesStream = null;
		_fileStream = null;
	}

	/// <summary>
	/// Clearing uri ends ThreadRun's loop.
	/// </summary>
	public void Clear()
	{
		lock (lockObj)
		{
			if (_request != null)
			{
				Close();
			}
			_onComplete = null;
			_bufferBytes = null;
			OnUpdateProcess = null;
			OnUpdateError = null;
			loading = false;
			uri = null;
			error = null;
			saveFile = null;
		}
	}

	/// <summary>
	/// Pause(true) stops reading and closes the streams. Pause(false) reopens them and resumes from
	/// the current file length. A call matching the current state does nothing.
	/// </summary>
	public void Pause(bool val)
	{
		lock (lockObj)
		{
			if (loading == !val)
			{
				return;
			}
			loading = !val;
			Close();
			if (!val)
			{
				FPointDown();
			}
		}
	}
}
}
