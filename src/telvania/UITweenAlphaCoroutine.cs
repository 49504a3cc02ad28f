/*
 * Fades a UIWidget's alpha from m_fFrom to m_fTo over m_fTime seconds in a coroutine, with one
 * Lerp step per frame. Enabling resets the alpha to m_fFrom, StartTweenAlpha resets it and runs
 * the fade, and disabling stops the fade.
 */
using UnityEngine;
using System.Collections;

namespace telvania
{
    public class UITweenAlphaCoroutine : MonoBehaviour
    {
        public float m_fTo = 1.0f;

        public float m_fFrom = 0.0f;

        public float m_fTime = 1.0f;

        public UIWidget m_cWidget = null;
        private float m_fCurrent = 0.0f;
        private float m_fComputeTimes = 1.0f;

        void Awake()
        {
            if (null == m_cWidget)
            {
                m_cWidget = gameObject.GetComponent<UIWidget>();
            }
        }

        void OnEnable()
        {
            // Computed only on enable, so a new m_fTime takes effect the next time the object is
            // enabled. An m_fTime of 0.5 gives 2, so progress reaches 1 after half a second.
            m_fComputeTimes = 1f / m_fTime;
            InitTweenAlpha();
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        virtual public void InitTweenAlpha()
        {
            StopAllCoroutines();
            m_cWidget.alpha = m_fFrom;
        }

        virtual public void InitInverseTweenAlpha()
        {
            StopAllCoroutines();
            m_cWidget.alpha = m_fTo;
        }

        public void StartTweenAlpha()
        {
            InitTweenAlpha();
            StartCoroutine("StartTween");
        }

        private void SetAlpha(float _fAlpha)
        {
            m_cWidget.alpha = _fAlpha;
        }

        private IEnumerator StartTween()
        {
            m_fCurrent = m_fFrom;
            SetAlpha(m_fCurrent);
            float fCurrentTime = 0.0f;

            // Lerp clamps progress at 1. With the default values 0 and 1, the last step therefore
            // yields exactly 1 and ends the loop.
            while (m_fCurrent != m_fTo)
            {
                fCurrentTime += Time.deltaTime * m_fComputeTimes;
                m_fCurrent = Mathf.Lerp(m_fFrom, m_fTo, fCurrentTime);
                SetAlpha(m_fCurrent);
                yield return null;
            }
        }
    }
}
