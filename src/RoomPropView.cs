/*
 * Shows a room prop sprite plus an additive overlay sprite that fades in with an alpha tween.
 * InitProp and the unlock and upgrade calls all set the prop's visibility. Unlocking or upgrading
 * also shows the overlay with a 0.5 second tween, and OnUIEventInActiveProp_Additive hides the
 * overlay again.
 */
using DefineStruct;
using UnityEngine;
using UnityEngine.UI;

public class RoomPropView : MonoBehaviour
{
    public UISprite m_spriteProp;
    public UISprite m_spriteProp_Additive;

    telvania.UITweenAlpha m_cTweenAlpha_Prop_Additive;

    // Start is called before the first frame update
    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        m_cTweenAlpha_Prop_Additive = m_spriteProp_Additive.GetComponent<telvania.UITweenAlpha>();
    }

    void ActivateProp(bool _bActive)
    {
        m_spriteProp.gameObject.SetActive(_bActive);
    }

    /// <summary>
    /// Without a time argument the overlay tween lasts 3 seconds, and hiding the overlay skips the
    /// tween.
    /// </summary>
    void ActivateProp_Additive(bool _bActive, float _fTime = 3.0f)
    {
        m_spriteProp_Additive.gameObject.SetActive(_bActive);

        if (_bActive)
        {
            PlayTweenAlpha_Prop_Additive(_fTime);
        }
    }

    void PlayTweenAlpha_Prop_Additive(float _fTime)
    {
        // The tween is fetched here if Start has not yet cached it, so a call that arrives before
        // Start still finds the tween.
        if (null == m_cTweenAlpha_Prop_Additive)
        {
            m_cTweenAlpha_Prop_Additive = m_spriteProp_Additive.GetComponent<telvania.UITweenAlpha>();
        }

        m_cTweenAlpha_Prop_Additive.m_fTime = _fTime;
        m_cTweenAlpha_Prop_Additive.StartTweenAlpha();
    }

    public void InitProp(bool _bActive)
    {
        ActivateProp(_bActive);
        ActivateProp_Additive(false);
    }

    public void UnLockProp()
    {
        ActivateProp(true);

        ActivateProp_Additive(true, 0.5f);
    }

    public void UpgradeProp()
    {
        ActivateProp(true);

        ActivateProp_Additive(true, 0.5f);
    }

    public void OnUIEventInActiveProp_Additive()
    {
        ActivateProp_Additive(false);
    }
}
