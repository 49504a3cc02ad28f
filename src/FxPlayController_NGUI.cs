using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pooled effect: Play starts its particle systems and, after playTime seconds, hands the
/// object back to its ObjectPool_NGUI pool (or destroys it when it came from none).
/// </summary>
public class FxPlayController_NGUI : MonoBehaviour
{
    [SerializeField]
    List<ParticleSystem> particleList = new List<ParticleSystem>();
    [SerializeField]
    float playTime = 1f;

    /// <summary>
    /// Playing again before the time is up restarts the effect and its time.
    /// </summary>
    public void Play()
    {
        particleList.ForEach(p => p.Play());

        CancelInvoke("Recycle");
        Invoke("Recycle", playTime);
    }

    void Recycle()
    {
        this.Recycle_NGUI();
    }
}
