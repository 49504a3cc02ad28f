/*
 * Animates a popup panel in and out. On enable, the panel is hidden; after a short delay,
 * OpenScale plays from scale 1.2 while Update fades alpha in step with the scale. CloseScale hides
 * the object and runs the stored callback only when a close was requested.
 */
using UnityEngine;
using System.Collections;

public class UIPopupInOutScale : MonoBehaviour {

	bool m_bPopupActionStart;
	bool m_bClose;

    System.Action m_onClose;

	void OnEnable()
	{
		m_bClose = false;
		GetComponent<UIPanel>().alpha = 0f;
		StartCoroutine(WaitOpen(0.01f));			
	}
	
	IEnumerator WaitOpen(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		m_bPopupActionStart = true;
		GgUtil.SafeStopiTweenEvent(gameObject, "CloseScale");
		GgUtil.SafeStopiTweenEvent(gameObject, "OpenScale");
		gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		GgUtil.SafePlayiTweenEvent(gameObject, "OpenScale");		
	}

	void Start () {
	}
	
	void Update ()
	{
		if(m_bPopupActionStart)
		{
			float fScale = gameObject.transform.localScale.x - 1.0f;
			float fRatio = 0.2f;
			// At scale 1.2 alpha is 0, at 1.1 it is 0.5, and at 1.0 it is 1.
			GetComponent<UIPanel>().alpha = (fRatio - fScale) / fRatio;
		}
	}
	
	void EndScale()
	{
		m_bPopupActionStart = false;
		GetComponent<UIPanel>().alpha = 1.0f;
	}
	
	void CloseScale()
	{
	    if (m_bClose)
		{
			m_bPopupActionStart = false;
			gameObject.SetActive(false);
			gameObject.transform.localScale = Vector3.one;

			// The callback is cleared after one call, so it fires at most once per close.
			if (null != m_onClose)
			{
				m_onClose();
				m_onClose = null;
			}
		}
	}
	
	public void ClosePopup(System.Action _onClose=null)
	{
         m_onClose = _onClose;

		// While an animation runs, the callback is still replaced, but no close tween starts.
		if(!m_bPopupActionStart)
		{
			m_bClose = true;
			m_bPopupActionStart = true;			
			GgUtil.SafeStopiTweenEvent(gameObject, "OpenScale");
			GgUtil.SafeStopiTweenEvent(gameObject, "CloseScale");
			gameObject.transform.localScale = Vector3.one;
			GgUtil.SafePlayiTweenEvent(gameObject, "CloseScale");			
		}
	}
	
	public void StopClosePopup()
	{
		if(m_bClose && gameObject.activeSelf)
		{
			m_bClose = false;
			m_bPopupActionStart = true;
			GetComponent<UIPanel>().alpha = 0f;
			
			GgUtil.SafeStopiTweenEvent(gameObject, "CloseScale");
			GgUtil.SafeStopiTweenEvent(gameObject, "OpenScale");
			gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			GgUtil.SafePlayiTweenEvent(gameObject, "OpenScale");				
		}
	}
}
