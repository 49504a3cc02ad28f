using System;
using UnityEngine;

/// <summary>
/// Calls OnAnimationFinished once each time the Animation on this object stops playing.
/// </summary>
public class AnimationFinished : MonoBehaviour
{
    public Action OnAnimationFinished;

    bool wasPlaying = false;

    void OnEnable()
    {
        wasPlaying = false;
    }

    void Update()
    {
        bool playing = GetComponent<Animation>().isPlaying;
        if (wasPlaying && !playing && OnAnimationFinished != null)
        {
            OnAnimationFinished();
        }
        wasPlaying = playing;
    }
}
