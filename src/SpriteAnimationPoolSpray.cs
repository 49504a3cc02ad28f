/*
 * Plays sprite animations at requested positions from a ring of at most poolSize instances. Spray
 * clones a new instance until the ring is full, then reuses instances in turn, oldest first,
 * restarting an animation even if it is still playing. Update moves finished instances back to the
 * local origin and drops them from the active list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteAnimationPoolSpray : MonoBehaviour
{
    [SerializeField]
    UISpriteAnimation origin;
    [SerializeField]
    int poolSize = 10;

    List<UISpriteAnimation> instancePool;
    List<UISpriteAnimation> activeInstacneList;

    int index;

    void Start()
    {
        this.instancePool = new List<UISpriteAnimation>(this.poolSize);
        this.activeInstacneList = new List<UISpriteAnimation>();
    }

    void Update()
    {
        foreach (var ani in this.activeInstacneList)
        {
            if (ani.isPlaying == false)
            {
                // Finished instances return to the parent's origin; removal happens after the loop
                // because a list cannot change while it is being enumerated.
                ani.transform.localPosition = Vector3.zero;
            }
        }
        this.activeInstacneList.RemoveAll(a => a.isPlaying == false);
    }

    public void Spray(Vector3 pos)
    {
        // While the pool is still filling, index always points at the instance just added, because
        // it wraps only when it reaches poolSize.
        if (this.instancePool.Count < this.poolSize)
        {
            GameObject obj = GameObject.Instantiate(this.origin.gameObject);
            this.instancePool.Add(obj.GetComponent<UISpriteAnimation>());
            Transform tr = obj.transform;
            tr.parent = transform;
            tr.localPosition = Vector3.zero;
            tr.localRotation = Quaternion.identity;
            tr.localScale = Vector3.one;
        }
        var inst = this.instancePool[this.index];
        inst.transform.position = pos;

        inst.ResetToBeginning();
        inst.Play();
        this.activeInstacneList.Add(inst);

        this.index++;
        if (this.poolSize <= this.index)
        {
            this.index = 0;
        }
    }

}
