// Stands in for NGUI's NGUITools. A plain stand-in: PlaySound plays the clip through an
// AudioSource on an object of its own (made again if a scene change destroyed it).
using UnityEngine;

public static class NGUITools
{
    private static AudioSource mSource;

    public static AudioSource PlaySound(AudioClip clip)
    {
        if (clip == null)
            return null;
        if (mSource == null)
            mSource = new GameObject("NGUITools sound").AddComponent<AudioSource>();
        mSource.clip = clip;
        mSource.Play();
        return mSource;
    }
}
