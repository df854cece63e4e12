using AlvaNia.Utils;
using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The forbidden-word list, downloaded as text: one entry a line (LF or CRLF); the text after a line's first comma
/// is a regular expression, the text before it is not read, a line without a comma is skipped. Example: "1,fu+ck\r\n2,^gm".
/// </summary>
public class ForbidString : Tick
{
    private Regex[] forbidArray;
    private WWW _www;

    public void ReqForbidConfig(string url)
    {
        // A request still in flight is reused, so repeat calls do not start a second download.
        if (_www == null)
        {
            _www = new WWW(url);
        }

        if (!TickManager.GetIns().IsRegister(this))
        {
            TickManager.GetIns().Register(this);
        }
    }

    public override void Update(float delay)
    {
        if (!_www.isDone) { return; }
        // Error and text are read before Dispose releases the request.
        string err = _www.error;
        string txt = _www.text;
        _www.Dispose();
        _www = null;
        if (err == null)
        {
            // Splits on '\r' and '\n' separately, so both CRLF and LF lists work.
            string[] arr = txt.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            forbidArray = new Regex[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                string s = arr[i];
                int index = s.IndexOf(",");
                // Only the text after the first comma is the pattern. Lines without a comma, or
                // with a pattern that is not valid, leave a null slot, which IsForbid skips.
                if (index > -1)
                {
                    string forbiStr = s.Substring(index + 1, s.Length - (index + 1));
                    try
                    {
                        forbidArray[i] = new Regex(forbiStr);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
        }
        // Unregisters whether or not the download failed. On failure the previous list is kept.
        TickManager.GetIns().UnRegister(this);
    }

    public bool IsForbidConfigInit()
    {
        return forbidArray != null;
    }

    /// <summary>
    /// true if the string must be filtered
    /// </summary>
    public bool IsForbid(string str)
    {
        // Returns false for everything until a list has loaded.
        if (forbidArray != null)
        {
            for (int i = 0; i < forbidArray.Length; i++)
            {
                if (forbidArray[i] != null && forbidArray[i].IsMatch(str))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
