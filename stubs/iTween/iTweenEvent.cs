// Stands in for iTweenEvent, the component of the iTween visual editor that keeps a named tween's
// values and plays it. A plain stand-in: nothing moves; Play records and logs the tween, and when
// its "delay" and "time" (seconds; 0 and 1 when absent) have passed it sends its "oncomplete"
// message (with "oncompleteparams") to "oncompletetarget" or to its own object, as iTween does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
    // The tween's name, set by whoever builds the object (a prefab in the engine).
    public string tweenName = "";

    private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
    private bool mPlaying;
    private float mElapsed;

    public Dictionary<string, object> Values
    {
        get { return mValues; }
    }

    // The event of that name among obj's iTweenEvents, or null.
    public static iTweenEvent GetEvent(GameObject obj, string tweenName)
    {
        foreach (iTweenEvent e in obj.GetComponents<iTweenEvent>())
        {
            if (e.tweenName == tweenName)
                return e;
        }
        return null;
    }

    public void Play()
    {
        mPlaying = true;
        mElapsed = 0f;
        Debug.Log("iTweenEvent.Play: " + name + " " + tweenName);
    }

    public void Stop()
    {
        mPlaying = false;
    }

    void Update()
    {
        if (!mPlaying)
            return;
        mElapsed += Time.deltaTime;
        if (mElapsed < Seconds("delay", 0f) + Seconds("time", 1f))
            return;
        mPlaying = false;
        object method;
        if (!mValues.TryGetValue("oncomplete", out method) || method == null)
            return;
        object target;
        object param;
        mValues.TryGetValue("oncompletetarget", out target);
        mValues.TryGetValue("oncompleteparams", out param);
        GameObject receiver = target as GameObject;
        (receiver != null ? receiver : gameObject).SendMessage(method.ToString(), param, SendMessageOptions.DontRequireReceiver);
    }

    private float Seconds(string key, float absent)
    {
        object v;
        return mValues.TryGetValue(key, out v) && v != null ? Convert.ToSingle(v) : absent;
    }
}
