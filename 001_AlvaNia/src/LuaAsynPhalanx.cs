/*
 * Holds grid layout settings and a template object for items built from it. Awake logs an error if
 * the template is missing and otherwise hides it; OnDestroy drops the reference.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public class LuaAsynPhalanx : MonoBehaviour
{
    public GameObject template;
    public int firstCount = 0;
    public int asynCount = 0;
    public int maxRows = 4;
    public int maxColumns = 4;
	public bool isRowFirst = true; //first arrange rows or columns
	public Vector2 spacing = new Vector2(100, 100);
	public float asynTime = 0.2f;

    private List<GameObject> _items = new List<GameObject>();
    private int _curBuildingIndex = 0;

    /// <summary>
    /// Each read returns a new array copy, so changing it leaves the internal list unchanged.
    /// </summary>
    public GameObject[] items
    {
        get
        {
            return _items.ToArray();
        }
    }

    void Awake()
    {
        if (template == null)
        {
            Debugger.LogError(gameObject.name + "template为空");
        }

        if (template != null)
        {
            template.SetActive(false);
        }
    }

    void OnDestroy()
    {
        template = null;
    }
}
