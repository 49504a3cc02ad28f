// Stands in for NGUI's UISpriteAnimation. A plain stand-in: it shows, one after another, the
// sprites of its UISprite's atlas whose names start with namePrefix (in name order), at
// framesPerSecond, advancing with the frame loop.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    // Settings, set by whoever builds the animation (a prefab in the engine).
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;

    private bool mActive = true;
    private int mIndex;
    private float mDelta;

    // True until the last frame has shown for its time (never ends when looping).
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
        if (!mActive || framesPerSecond <= 0)
            return;
        List<string> frames = Frames();
        float rate = 1f / framesPerSecond;
        mDelta += Time.deltaTime;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= frames.Count)
            {
                mIndex = 0;
                mActive = loop;
            }
            if (mActive && frames.Count > 0)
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
        {
            if (data.name.StartsWith(namePrefix))
                frames.Add(data.name);
        }
        frames.Sort(System.StringComparer.Ordinal);
        return frames;
    }
}
