/*
 * Animates a perspective camera's field of view linearly from a start value to an end value over a
 * play time, after an optional delay. StartEvent stores the range and the delay, and Reset derives
 * the degrees per second and applies the start value. A coroutine sets the start flag once the
 * delay has passed, and Update then moves the field of view each frame while the camera is present
 * and active.
 */
using System.Collections;
using UnityEngine;

public class ZoomCameraController_Perspective : MonoBehaviour
{
    public Camera m_cCamera;

    public float    m_fPlayTime     = 1f;
    public float    m_fStartFOV     = 60f;
    public float    m_fEndFOV       = 60f;

    public float    m_fStartTime    = 0f;

    private float   m_fCurrentFOV   = 60f;
    private float   m_fCurrentTime  = 0f;
    private float   m_fFOVRate      = 1f;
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
                    // Example: start 60, end 40 and play time 2 give a rate of -10, so after 0.5
                    // seconds the field of view is 55.
                    m_fCurrentFOV = m_fCurrentTime * m_fFOVRate;
                    m_cCamera.fieldOfView = m_fStartFOV + m_fCurrentFOV;
                }
                else
                {
                    // Setting the end value directly means the animation lands on it exactly,
                    // instead of stopping wherever the last frame's step left it.
                    m_cCamera.fieldOfView = m_fEndFOV;
                    m_bStart = false;
                }
            }
        }
    }

    private void Reset()
    {
        if(m_fPlayTime > 0f)
        {
            // This is skipped for a zero or negative play time, which keeps the last rate; Update
            // then jumps to the end value on its first running frame.
            m_fFOVRate = (m_fEndFOV - m_fStartFOV) / m_fPlayTime;
        }

        m_fCurrentFOV = m_fStartFOV;
        m_fCurrentTime = 0f;

        if(null != m_cCamera && m_cCamera.gameObject.activeInHierarchy)
        {
            m_cCamera.fieldOfView = m_fStartFOV;
        }
    }

    public void SetDefaultFOV(float _fFOV = 60f)
    {
        m_bStart = false;
        if(null != m_cCamera && m_cCamera.gameObject.activeInHierarchy)
        {
            // The start value is stored only while the camera is active; StartEvent overwrites it
            // in any case.
            m_fStartFOV = _fFOV;
            m_cCamera.fieldOfView = m_fStartFOV;
        }
    }
    
    public void StartEvent(float _fStartTime, float _fPlayTime, float _fStartFOV, float _fEndFOV)
    {
        m_fStartTime                = _fStartTime;
        m_fPlayTime                 = _fPlayTime;
        m_fStartFOV                 = _fStartFOV;
        m_fEndFOV                   = _fEndFOV;
        Reset();
        StartCoroutine(OnStart(m_fStartTime));
    }

    private IEnumerator OnStart(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        m_bStart = true;
    }

    public void StopEvent()
    {
        m_bStart = false;
    }
}
