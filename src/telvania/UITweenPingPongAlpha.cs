/*
 * Fades a widget in and back out with NGUI TweenAlpha. StartTweenPingPongAlpha schedules a fade
 * from m_fFrom to m_fTo at once, and a fade back that ends m_fTime seconds after the start.
 * Enabling snaps alpha to m_fFrom, and disabling cancels pending fades.
 */
using UnityEngine;

namespace telvania
{
    public class UITweenPingPongAlpha : UITweenAlpha
    {
        public float m_fFadeTime = 0.5f;

        public AnimationCurve m_cEndAnimationCurve = null;
        void Start()
        {
        }

        void OnEnable()
        {
            InitTweenAlpha();
        }

        void OnDisable()
        {
            CancelInvoke();
        }

        public override void InitTweenAlpha()
        {
            // A zero duration sets alpha to m_fFrom straight away.
            TweenAlpha.Begin(this.gameObject, 0f, m_fFrom);
        }

        public void StartTweenPingPongAlpha()
        {
            CancelInvoke();
            Invoke("BeginTweenAlpha", 0f);
            // With m_fTime 2 and m_fFadeTime 0.5, the fade in runs from 0 to 0.5 s, alpha holds,
            // and the fade out runs from 1.5 to 2 s.
            Invoke("EndTweenAlpha", m_fTime - m_fFadeTime);
        }

        void BeginTweenAlpha()
        {
            UIWidget cWidget = this.gameObject.GetComponent<UIWidget>();
            if (null == cWidget)
            {
                return;
            }

            // Alpha is set to the start value first, so the fade begins there whatever the current
            // alpha. Without a UIWidget nothing happens.
            cWidget.alpha = m_fFrom;

            TweenAlpha tweenAlpha = TweenAlpha.Begin(this.gameObject, m_fFadeTime, m_fTo);
            if (null != m_cBeginAnimationCurve && m_cBeginAnimationCurve.length > 0)
            {
                tweenAlpha.animationCurve = m_cBeginAnimationCurve;
            }
        }

        void EndTweenAlpha()
        {
            UIWidget cWidget = this.gameObject.GetComponent<UIWidget>();
            if (null == cWidget)
            {
                return;
            }

            cWidget.alpha = m_fTo;

            TweenAlpha tweenAlpha = TweenAlpha.Begin(this.gameObject, m_fFadeTime, m_fFrom);
            // A curve is applied only when it has keys; otherwise the tween's curve is left as it
            // is.
            if (null != m_cEndAnimationCurve && m_cEndAnimationCurve.length > 0)
            {
                tweenAlpha.animationCurve = m_cEndAnimationCurve;
            }
        }
    }
}
