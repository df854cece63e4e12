/*
 * Loading screen view that shows a fill bar with a head marker, the current and new version
 * labels, and a status text, all set by callers through its methods.
 */
using UnityEngine;
using Core;

public class LoadingPanel : MonoBehaviour {

	public GameObject _slider;
    public Transform _slider1;
	public UITexture _bar;
	public UITexture _head;

	public UILabel version;
	public UILabel newVersion;
	public UILabel stateDes;
    public UITexture bg;

	/// <summary>
	/// Write-only: true hides both version labels and false shows them.
	/// </summary>
	public bool isNormalLoader
	{
        set
        {
            bool b = !value;
            version.gameObject.SetActive(b);
            newVersion.gameObject.SetActive(b);
        }
	}


	private float barWidth = 1280f;
	private Vector3 headPos = Vector3.zero;

    void Awake()
    {
    }

	void OnDestroy()
	{
		_slider = null;
		version = null;
		newVersion = null;
		stateDes = null;
	}

	/// <summary>
	/// value is a fraction from 0 to 1. For example, 0.5 fills half the bar and moves the head to x
	/// = 1280 * 0.5 - 40 = 600.
	/// </summary>
	public void SetSliderValue(float value)
    {
		_bar.fillAmount = value;
		headPos.x = barWidth * value - 40;
		_head.transform.localPosition = headPos;
	}

	public void SetVersion(string ver , string newVer)
	{
		version.text = ver;
		newVersion.text = newVer;
	}

	public void SetLoading(string s)
	{
		stateDes.text = s;
	}
    
    /// <summary>
    /// The argument is only logged and then overwritten with false, so every call shows _slider and
    /// stateDes and hides _slider1.
    /// </summary>
    public void setAuditState(bool isAudit = false)
    {
		Debug.Log("loadingpanel IsAudit = " + isAudit);
        isAudit = false;
        if (_slider != null)
        {
            _slider.SetActive(!isAudit);
        }

        if (_slider1 != null)
        {
            _slider1.gameObject.SetActive(isAudit);
        }

        if (stateDes != null)
        {
            stateDes.gameObject.SetActive(!isAudit);
        }
    }


    public void CheckAudit()
    {
    }
}
