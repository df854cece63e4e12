// Stand-in for NGUI's UIButton: runs its onClick list when clicked (NGUI sends "OnClick" to the object).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected virtual void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}
