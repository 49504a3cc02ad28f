using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a ring of at most poolSize copies of an animated effect, growing it one instance per
/// Spray until full, then reusing the oldest. Same pattern as SpriteAnimationPoolSpray, for a
/// Unity Animation.
/// </summary>
public class AnimationPoolSpray : MonoBehaviour
{
    [SerializeField]
    Animation origin;
    [SerializeField]
    int poolSize = 10;

    List<Animation> instancePool = new List<Animation>();
    List<Animation> activeInstacneList = new List<Animation>();

    int index;

    void Update()
    {
        // Finished animations are moved back to the local origin before they drop out of the
        // active list.
        foreach (var ani in this.activeInstacneList)
        {
            if (ani.isPlaying == false)
            {
                ani.transform.localPosition = Vector3.zero;
            }
        }
        this.activeInstacneList.RemoveAll(a => a.isPlaying == false);
    }

    public void Spray(Vector3 pos)
    {
        Spray(pos, null);
    }

    /// <summary>
    /// fill gets the instance before it plays, to set its content (e.g. a label's text).
    /// </summary>
    public void Spray(Vector3 pos, Action<GameObject> fill)
    {
        if (this.instancePool.Count < this.poolSize)
        {
            GameObject obj = GameObject.Instantiate(this.origin.gameObject);
            this.instancePool.Add(obj.GetComponent<Animation>());
            Transform tr = obj.transform;
            tr.parent = transform;
            tr.localPosition = Vector3.zero;
            tr.localRotation = Quaternion.identity;
            tr.localScale = Vector3.one;
        }
        // When the pool is full, this may restart an instance that is still playing, so it jumps
        // to the new position.
        var inst = this.instancePool[this.index];
        inst.transform.position = pos;

        if (fill != null)
        {
            fill(inst.gameObject);
        }

        inst.Stop();
        inst.Play();
        this.activeInstacneList.Remove(inst);
        this.activeInstacneList.Add(inst);

        this.index++;
        if (this.poolSize <= this.index)
        {
            this.index = 0;
        }
    }
}
