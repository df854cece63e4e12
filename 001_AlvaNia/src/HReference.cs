/*
 * Holds inspector-set key/value lists of components, colors, strings, floats and ints and looks
 * values up by key. Each getter scans its list in order and returns the first entry whose key
 * matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HReference : MonoBehaviour
{
	public enum ReferenceType
	{
	    Component,
		Color,
		String,
		Float,
		Int
	}
	
	[Serializable]
	public class ComponentPair
	{
		public string key;
		public Component value;
	}

	[Serializable]
	public class ColorPair
	{
		public string key;
		public Color value;
	}
	
	[Serializable]
	public class StringPair
	{
		public string key;
		public string value;
	}
	
	[Serializable]
	public class FloatPair
	{
		public string key;
		public float value;
	}
	
	[Serializable]
	public class IntPair
	{
		public string key;
		public int value;
	}
	
	public List<ComponentPair> components;
	public List<ColorPair> colors;
	public List<StringPair> strings;
	public List<FloatPair> floats;
	public List<IntPair> ints;

    /// <summary>
    /// Casts the stored component directly, so an entry of a different type throws
    /// InvalidCastException instead of returning null.
    /// </summary>
    public T GetComponentByKey<T>(string key) where T : Component
    {
        var find = components.Find(it => it.key == key);
		
		if (find != null)
        {
		    return (T)find.value;
		}
		
		return null;
	}
	
	public Component GetComponentByKey(string key)
	{
		var find = components.Find(it => it.key == key);
		
		if (find != null)
		{
			return find.value;
		}
		
		return null;
	}

    /// <summary>
    /// A missing key gives white; the float and int getters give 0, and the string and component
    /// getters give null.
    /// </summary>
    public Color GetColorByKey(string key)
    {
        var find = colors.Find(it => it.key == key);

        if (find != null)
        {
            return find.value;
        }

        return Color.white;
    }

	public string GetStringByKey(string key)
	{
        var find = strings.Find(it => it.key == key);
		
		if (find != null)
        {
		    return find.value;
		}
		
		return null;
	}

    public float GetFloatByKey(string key)
    {
        var find = floats.Find(it => it.key == key);

        if (find != null)
        {
            return find.value;
        }

        return 0.0f;
    }

    public int GetIntByKey(string key)
    {
        var find = ints.Find(it => it.key == key);

        if (find != null)
        {
            return find.value;
        }

        return 0;
    }
}
