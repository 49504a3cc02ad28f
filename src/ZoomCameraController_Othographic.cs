/*
 * Animates an orthographic camera's size linearly from a start size to an end size over a play
 * time, after an optional delay. StartEvent stores the parameters, and Reset derives the
 * per-second rate and applies the start size. A coroutine then sets the start flag once the delay
 * has passed, and Update moves the size each frame until the play time runs out. Nothing advances
 * while the camera is missing or inactive.
 */
using System.Collections;
using UnityEngine;

public class ZoomCameraController_Othographic : MonoBehaviour
{
    public Camera m_cCamera;

    public float    m_fPlayTime     = 1f;
    public float    m_fStartSize    = 1f;
    public float    m_fEndSize      = 1f;

    public float    m_fStartTime    = 0f;

    private float   m_fCurrentSize  = 1f;
    private float   m_fCurrentTime  = 0f;
    private float   m_fSizeRate     = 0.01f;

    private bool    m_bStart        = false;

    private void Awake()
    {
        if(null == m_cCamera)
        {
            m_cCamera = gameObject.GetComponentInChildren<Camera>();
        }
    }

    private void Start()
    {
        Reset();
    }

    private void Update()
    {
        if(m_bStart)
        {
            if(null != m_cCamera && m_cCamera.gameObject.activeInHierarchy)
            {
                m_fCurrentTime += Time.deltaTime;
                if(m_fCurrentTime < m_fPlayTime)
                {
                    // The size changes by the rate times the elapsed time. Example: start 1, end
                    // 0.75 and play time 0.5 give a rate of -0.5, so after 0.25 seconds the size
                    // is 0.875.
                    m_fCurrentSize = m_fCurrentTime * m_fSizeRate;
                    m_cCamera.orthographicSize = m_fStartSize + m_fCurrentSize;
                }
                else
                {
                    // Ends exactly on m_fEndSize.
                    m_cCamera.orthographicSize = m_fEndSize;
                    m_bStart = false;
                }
            }
        }
    }

    private void Reset()
    {
        if(m_fPlayTime > 0f)
        {
            // With a play time of zero or less, the previous rate is kept, and Update snaps to the
            // end size on its first running frame.
            m_fSizeRate = (m_fEndSize - m_fStartSize) / m_fPlayTime;
        }

        m_fCurrentSize = m_fStartSize;
        m_fCurrentTime = 0f;

        if(null != m_cCamera && m_cCamera.gameObject.activeInHierarchy)
        {
            m_cCamera.orthographicSize = m_fStartSize;
        }
    }

    public void SetDefaultSize(float _fSize = 1f)
    {
        m_bStart = false;
        if(null != m_cCamera && m_cCamera.gameObject.activeInHierarchy)
        {
            // The start size is changed only when the camera is active.
            m_fStartSize = _fSize;
            m_cCamera.orthographicSize = m_fStartSize;
        }
    }
    
    public void StartEvent(float _fStartTime, float _fPlayTime, float _fStartSize, float _fEndSize)
    {
        m_fStartTime                = _fStartTime;
        m_fPlayTime                 = _fPlayTime;
        m_fStartSize                = _fStartSize;
        m_fEndSize                  = _fEndSize;
        Reset();
        StartCoroutine(OnStart(m_fStartTime));
    }

    private IEnumerator OnStart(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        m_bStart                    = true;
    }

    public void StopEvent()
    {
        m_bStart                    = false;
    }
}
