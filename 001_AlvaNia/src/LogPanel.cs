/*
 * On-screen log viewer that shows the error text accumulated by Engine, appends new text as
 * Engine.logCallBack reports it, and closes with its button.
 */
using UnityEngine;

public class LogPanel : MonoBehaviour {
	public UIButton btn;
	public UILabel errorText;
	public UIScrollView scroll;

    void Awake()
    {
        string errorStr = Engine.instance.GetLogError();

        Engine.logCallBack += _OnLogChange;
        UIEventListener.Get(btn.gameObject).onClick = _OnBtnClick;
        errorText.text = errorStr;

        scroll.ResetPosition();
	}

	/// <summary>
	/// Besides destroying the panel, this clears Engine.instance._logPanel.
	/// </summary>
	public void _OnBtnClick(GameObject go){
		GameObject.Destroy (this.gameObject);
		Engine.instance._logPanel = null;
	}

    void _OnLogChange(string content)
    {
        errorText.text += content;
    }

    /// <summary>
    /// Setting the builder's Length to zero empties Engine's text buffer as well as the label.
    /// </summary>
    public void ClearLog(GameObject go)
    {
        errorText.text = string.Empty;
        Engine.instance.strBuilder.Length = 0;
    }

    /// <summary>
    /// logCallBack is static, so without this removal it would keep calling into the destroyed
    /// panel.
    /// </summary>
    void OnDestroy()
    {
        Engine.logCallBack -= _OnLogChange;
        errorText = null;
        btn = null;
    }

}
