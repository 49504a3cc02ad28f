using UnityEngine;

public class TapParticleProcessor : MonoBehaviour
{
    [SerializeField]
    ParticleSystem tapParticle;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    /// <summary>
    /// Restarts the assigned particle system on every tap.
    /// </summary>
    public void OnTab()
    {
        this.tapParticle.Play();
    }
}
