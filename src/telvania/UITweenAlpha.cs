using UnityEngine;

namespace telvania
{
    /// <summary>
    /// 보간 애니메이션
    /// </summary>
    public class UITweenAlpha : MonoBehaviour
    {
        #region :: Public 변수 ::
        /// <summary>
        /// 도착 Alpha 값.
        /// </summary>
        public float m_fTo = 1.0f;
        /// <summary>
        /// 시작 Alpha 값.
        /// </summary>
        public float m_fFrom;
        /// <summary>
        /// 보간 시간.
        /// </summary>
        public float m_fTime = 1.0f;
        /// <summary>
        /// 애니메이션 커브
        /// </summary>
        public AnimationCurve m_cBeginAnimationCurve;
        
        #endregion

        // Use this for initialization
        void Start()
        {
        }
    
        /// <summary>
        /// 오브젝트 활성화시 초기화 해준다.
        /// </summary>
        void OnEnable()
        {
            // Each enable snaps alpha back to m_fFrom.
            InitTweenAlpha();
        }
        /// <summary>
        /// 설정한 Alpha 값으로 보간을 초기화 한다. (활성화 시점이 아닌 경우 따로 호출)
        /// </summary>
        public virtual void InitTweenAlpha()
        {
            // A zero duration makes NGUI apply the value at once instead of animating.
            TweenAlpha.Begin(gameObject, 0.0f, m_fFrom, 0.0f);
        }
        /// <summary>
        /// m_fTo와 m_fFrom이 서로 반전된 Alpha 값으로 보간을 초기화 한다. (활성화 시점이 아닌 경우 따로 호출)
        /// </summary>
        public virtual void InitInverseTweenAlpha()
        {
            TweenAlpha.Begin(gameObject, 0.0f, m_fTo, 0.0f);
        }
        /// <summary>
        /// 초기화 후 보간 실행
        /// ( FROM -> TO )
        /// </summary>
        public void StartTweenAlpha()
        {
            // Snapping to m_fFrom first means the check below skips the tween exactly when m_fFrom
            // equals m_fTo.
            InitTweenAlpha();

            UIWidget pWidget = gameObject.GetComponent<UIWidget>();
            if (null == pWidget)
                return;

            // 같은 값이면 보간을 할필요가 없다.
            if (m_fTo == pWidget.alpha)
                return;

            pWidget.alpha = m_fFrom;
            TweenAlpha pTween = TweenAlpha.Begin(gameObject, m_fTime, m_fTo, 0.0f);
            // 커브 사용
            if (null != m_cBeginAnimationCurve && 0 < m_cBeginAnimationCurve.length)
            {
                // An empty curve is ignored, so the tween keeps the curve it already has.
                pTween.animationCurve = m_cBeginAnimationCurve;
            }

        }
        /// <summary>
        /// 초기화 후 보간 실행 (_fTime지정)
        /// ( FROM -> TO )
        /// </summary>
        public void StartTweenAlpha(float _fTime)
        {
            InitTweenAlpha();

            UIWidget pWidget = gameObject.GetComponent<UIWidget>();
            if (null == pWidget)
                return;

            // 같은 값이면 보간을 할필요가 없다.
            if (m_fTo == pWidget.alpha)
                return;

            pWidget.alpha = m_fFrom;
            TweenAlpha pTween = TweenAlpha.Begin(gameObject, _fTime, m_fTo, 0.0f);
            // 커브 사용
            if (null != m_cBeginAnimationCurve && 0 < m_cBeginAnimationCurve.length)
            {
                pTween.animationCurve = m_cBeginAnimationCurve;
            }

        }
        /// <summary>
        /// 보간 리버스, (_fTime은 옵션)
        /// ( TO -> FROM )
        /// </summary>
        public void StartInverseTweenAlpha(float _fTime = -1.0f)
        {
            // Unlike StartTweenAlpha this does not snap first. It skips when the widget already
            // shows m_fFrom; otherwise it jumps to m_fTo and fades back.
            UIWidget pWidget = gameObject.GetComponent<UIWidget>();
            if (null == pWidget)
                return;

            // 같은 값이면 보간을 할필요가 없다.
            if (m_fFrom == pWidget.alpha)
                return;

            pWidget.alpha = m_fTo;
            float fTime = 0.0f;
            // Only exactly -1 selects m_fTime. Zero or any other negative value is passed to the
            // tween as given.
            if (-1.0f != _fTime)
            {
                fTime = _fTime;
            }
            else
            {
                fTime = m_fTime;
            }
            TweenAlpha pTween = TweenAlpha.Begin(gameObject, fTime, m_fFrom, 0.0f);
            // 커브 사용
            if (null != m_cBeginAnimationCurve && 0 < m_cBeginAnimationCurve.length)
            {
                pTween.animationCurve = m_cBeginAnimationCurve;
            }
        }
    }
}
