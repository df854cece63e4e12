/*
 * Unity asset that stores file paths and their MD5 strings in two parallel serialized lists, where
 * index i of each list describes one file. AddItem logs an error and skips a path that is already
 * present. GetVersionSize returns the stored MD5 for a path, or null. Clone copies both lists into
 * a new instance, and ToDic builds a map from path to MD5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VersionFileInfo: ScriptableObject
{
    [SerializeField]
    public List<string> _paths = new List<string>();
    [SerializeField]
    public List<string> _md5s = new List<string>();
	
	public void AddItem(string path,string md5)
	{
		int index = _paths.IndexOf(path);
		if (index != -1)
		{
			Debug.LogError("path exist:" + path);
			return;
		}
		_paths.Add(path);
		_md5s.Add(md5);
	}
	
	public string GetVersionSize(string path)
	{
		int index = _paths.IndexOf(path);
		if (index != -1)
		{
			return _md5s[index];
		}
		return null;
	}
	
	public VersionFileInfo Clone()
	{
		VersionFileInfo data = ScriptableObject.CreateInstance<VersionFileInfo>();
        data._paths = new List<string>(_paths);
		data._md5s = new List<string>(_md5s);
		return data;
	}

    public Dictionary<string, string> ToDic()
    {
        var dict = new Dictionary<string, string>();
        // Dictionary.Add throws if the same path appears twice in _paths.
        for (int i = _paths.Count - 1; i >= 0; i--)
        {
            dict.Add(_paths[i], _md5s[i]);
        }
        return dict;
    }
}
