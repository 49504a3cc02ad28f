/*
 * Pools clones of one MonoBehaviour template. InitPool sets the template and must run before any
 * other call. Attach reuses a released instance or clones a new one, Relase queues an instance for
 * reuse, and DestroyPool destroys every clone ever made. The optional OnAttach and OnRelease hooks
 * let callers prepare instances, and OnAttach may substitute the object returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabObjectPool<T> where T: UnityEngine.MonoBehaviour
{
    private T origin;
    private List<T> instacneList;
    private Queue<T> recycleQueue;

    public Func<T, T> OnAttach;
    public Action<T> OnRelease;

    public void InitPool(T origin)
    {
        this.origin = origin;
        this.instacneList = new List<T>();
        this.recycleQueue = new Queue<T>();
    }
    
    public void DestroyPool()
    {
        this.recycleQueue.Clear();
        foreach(T p in this.instacneList)
        {
            MonoBehaviour.Destroy(p.gameObject);
        }
        this.instacneList.Clear();
    }

    public T Attach(Transform parent)
    {
        T result = default;
        if (this.recycleQueue.Count == 0)
        {
            GameObject obj = GameObject.Instantiate(this.origin.gameObject);
            // Only new clones are parented and scaled; a reused instance keeps the parent it
            // already had, so the parent argument has no effect on reuse.
            obj.transform.parent = parent;
            obj.transform.localScale = Vector3.one;
            result = obj.GetComponent<T>();
            this.instacneList.Add(result);
        }
        else
        {
            result = this.recycleQueue.Dequeue();
        }
        if (this.OnAttach != null)
        {
            result = this.OnAttach(result);
        }
        return result;
    }

    public void Relase(T instance)
    {
        this.recycleQueue.Enqueue(instance);
        if (this.OnRelease != null)
        {
            this.OnRelease(instance);
        }
    }
}
