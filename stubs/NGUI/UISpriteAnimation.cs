// Stands in for NGUI's UISpriteAnimation. A plain stand-in: it shows the sprites of its UISprite's
// atlas once, one after another in name order, 30 a second, advancing with the frame loop.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    private bool mActive = true;
    private int mIndex;
    private float mDelta;

    // True until the last frame has shown for its time.
    public bool isPlaying
    {
        get { return mActive; }
    }

    public void Play()
    {
        mActive = true;
    }

    // Back to the first frame, playing.
    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        List<string> frames = Frames();
        if (frames.Count > 0)
            GetComponent<UISprite>().spriteName = frames[0];
    }

    void Update()
    {
        if (!mActive)
            return;
        List<string> frames = Frames();
        float rate = 1f / 30f;
        mDelta += Time.deltaTime;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= frames.Count)
            {
                mIndex = 0;
                mActive = false;
            }
            if (mActive)
                GetComponent<UISprite>().spriteName = frames[mIndex];
        }
    }

    private List<string> Frames()
    {
        List<string> frames = new List<string>();
        UISprite sprite = GetComponent<UISprite>();
        if (sprite == null || sprite.atlas == null)
            return frames;
        foreach (UISpriteData data in sprite.atlas.spriteList)
            frames.Add(data.name);
        frames.Sort(System.StringComparer.Ordinal);
        return frames;
    }
}
