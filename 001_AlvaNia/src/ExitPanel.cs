/*
 * Exit confirmation panel: OK calls SDKHelper's DoExit, Cancel destroys the panel, and destruction
 * resets SDKHelper.showExitPanel to false.
 */
using UnityEngine;

public class ExitPanel : MonoBehaviour {

    public UIButton btnOk;
    public UIButton btnCancle;
    public UILabel txtTitle;
    public UILabel txtDesc;

    void Start () {
        btnOk.GetComponent<UIEventListener>().onClick += _OnClickBtnOk;
        btnCancle.GetComponent<UIEventListener>().onClick += _OnClickBtnCancle;
    }

    /// <summary>
    /// Removes the handlers added in Start before dropping the button references.
    /// </summary>
    void OnDestroy()
    {
        btnOk.GetComponent<UIEventListener>().onClick -= _OnClickBtnOk;
        btnCancle.GetComponent<UIEventListener>().onClick -= _OnClickBtnCancle;
        btnOk = null;
        btnCancle = null;
        SDKHelper.showExitPanel = false;
    }

    /// <summary>
    /// Assignment replaces every handler on the listener, including the ones Start adds if Start
    /// has already run. A null callback leaves its button as it is.
    /// </summary>
    public void RegisterBtn(UIEventListener.VoidDelegate btnOkClick, UIEventListener.VoidDelegate btnCancel)
    {
        if (btnOk != null && btnOkClick != null)
        {
            btnOk.GetComponent<UIEventListener>().onClick = btnOkClick;
        }
        if (btnCancel != null)
        {
            btnCancle.GetComponent<UIEventListener>().onClick = btnCancel;
        }
    }

    public void SetTitle(string title)
    {
        if (txtTitle)
        {
            txtTitle.text = title;
        }
    }

    public void SetDesc(string desc)
    {
        if (txtDesc)
        {
            txtDesc.text = desc;
        }
    }

    void _OnClickBtnOk(GameObject go)
    {
        SDKHelper.instance.DoExit();
    }

    void _OnClickBtnCancle(GameObject go)
    {
        Destroy(gameObject);
    }
}
