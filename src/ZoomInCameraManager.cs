/*
 * Drives a zoom effect for room upgrades. While enabled it listens to three static RoomUpgrade
 * events, cross-fades between the UI camera and a zoom camera with ScreenWipe, moves a tween
 * object toward a target with iTween events, and starts orthographic zoom animations. A single
 * inProgress flag keeps one fade coroutine running at a time, and m_bFadeIn records which
 * direction ran last. Tween events are looked up once in Start, so move or return events that
 * arrive earlier find them null and return.
 */
using System.Collections;
using UnityEngine;

public class ZoomInCameraManager : MonoBehaviour
{
    public Camera                   m_cZoomInCamera;
    public ZoomCameraController_Othographic m_cZoomCameraController_Othographic;
    public GameObject               m_goTweenObject;

    public AnimationCurve           m_AnimationCurve                = new AnimationCurve();

    private readonly string         m_strMoveTarget                 = "MoveTarget";
    private readonly string         m_strReturnOrigin               = "ReturnOrigin";

    private readonly float          m_fZoomOutSize                  = 1f;
    /// <summary>
    /// Zooming in shrinks the orthographic size from 1 to 0.75 over 0.5 seconds, which magnifies
    /// the view; zooming out reverses it.
    /// </summary>
    private readonly float          m_fZoomInSize                   = 0.75f;
    private readonly float          m_fZoomInOutTime                = 0.5f;

    private iTweenEvent             m_tweenMoveTarget               = null;
    private iTweenEvent             m_tweenReturnOrigin             = null;

    private bool                    inProgress = false;
    private bool                    m_bFadeIn = false;

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled manager from receiving
        // events.
        AddEvent();
    }

    private void OnDisable()
    {
        RemoveEvent();
    }

    private void AddEvent()
    {
        RoomUpgrade.OnStartScreenWipeEvent += OnStartScreenWipeEvent;
        RoomUpgrade.OnTweenMoveTargetEvent += OnTweenMoveTargetEvent;
        RoomUpgrade.OnTweenReturnOriginEvent += OnTweenReturnOriginEvent;
    }

    private void RemoveEvent()
    {
        RoomUpgrade.OnStartScreenWipeEvent -= OnStartScreenWipeEvent;
        RoomUpgrade.OnTweenMoveTargetEvent -= OnTweenMoveTargetEvent;
        RoomUpgrade.OnTweenReturnOriginEvent -= OnTweenReturnOriginEvent;
    }

    private void ActivateTweenObject(bool _bActive)
    {
        if(null != m_goTweenObject)
        {
            m_goTweenObject.gameObject.SetActive(_bActive);
        }
    }

    private void OnStartScreenWipeEvent()
    {
        StopCoroutine("DoFadeInCamera");
        // Restarting a fade-in clears the busy flag only if the last fade was a fade-in, so a
        // fade-out that is still running blocks the new fade-in.
        if (m_bFadeIn) inProgress = false;
        // Started by name so that StopCoroutine with the same name can stop it.
        StartCoroutine("DoFadeInCamera");
    }

    private void OnTweenMoveTargetEvent(Vector3 _v3Target)
    {
        TweenMoveTarget(_v3Target);
    }

    private void OnTweenReturnOriginEvent()
    {
        TweenReturnOrigin();
    }

    private void Initialize()
    {
        m_tweenMoveTarget               = iTweenEvent.GetEvent(m_goTweenObject, m_strMoveTarget);
        m_tweenReturnOrigin             = iTweenEvent.GetEvent(m_goTweenObject, m_strReturnOrigin);

        // The tween object starts hidden and is shown when a tween or a fade begins.
        ActivateTweenObject(false);
    }

    public IEnumerator DoFadeInCamera()
    {
        if (inProgress) yield break;
        inProgress                  = true;
        m_bFadeIn                   = true;

        ActivateTweenObject(true);

        yield return StartCoroutine(ScreenWipe.use.CrossFadeInOut(UICamera.currentCamera, m_cZoomInCamera, 0.5f));

        inProgress = false;
    }

    public IEnumerator DoFadeOutCamera()
    {
        if (inProgress) yield break;
        inProgress                  = true;
        m_bFadeIn                   = false;

        ActivateTweenObject(true);

        yield return StartCoroutine(ScreenWipe.use.CrossFadeInOut(m_cZoomInCamera, UICamera.currentCamera, 0.5f));

        // Only the fade-out hides the tween object again once the cross-fade ends.
        ActivateTweenObject(false);

        inProgress = false;
    }

    private void TweenMoveTarget(Vector3 _v3Target)
    {
        if(null == m_goTweenObject || null == m_tweenMoveTarget)
        {
            return;
        }

        //원점을 화면의 중앙으로 이동 시켰기 때문에 절반만 처리함
        Vector3 v3Target                    = _v3Target/2;

        ActivateTweenObject(true);
        if(m_tweenMoveTarget.Values.ContainsKey("position"))
        {
            // The tween's position value is replaced with the halved target, converted into the
            // tween object's local space.
            m_tweenMoveTarget.Values["position"] = m_goTweenObject.transform.InverseTransformPoint(v3Target);
        }
        // Stopped before playing so the new target replaces any tween already in progress.
        m_tweenMoveTarget.Stop();
        m_tweenMoveTarget.Play();

        ZoomInCamera();
    }

    private void TweenReturnOrigin()
    {
        if(null == m_tweenReturnOrigin)
        {
            return;
        }

        m_tweenReturnOrigin.Stop();
        m_tweenReturnOrigin.Play();

        ZoomOutCamera();
    }

    public void ZoomInCamera()
    {
        if(null == m_cZoomCameraController_Othographic)
        {
            return;
        }

        m_cZoomCameraController_Othographic.StartEvent(0f, m_fZoomInOutTime, m_fZoomOutSize, m_fZoomInSize);
    }

    public void ZoomOutCamera()
    {
        if(null == m_cZoomCameraController_Othographic)
        {
            return;
        }

        m_cZoomCameraController_Othographic.StartEvent(0f, m_fZoomInOutTime, m_fZoomInSize, m_fZoomOutSize);
    }

    public void ActiveTweenObject()
    {
        ActivateTweenObject(true);
    }

    public void InActiveTweenObject()
    {
        StopCoroutine("DoFadeOutCamera");
        // This mirrors the fade-in restart: only a previous fade-out clears the busy flag, so a
        // fade-in that is still running blocks the fade-out.
        if (!m_bFadeIn) inProgress = false;
        StartCoroutine("DoFadeOutCamera");
    }
}
