// Stands in for UnityEngine.GameObject. A plain stand-in: it holds its components and its active
// flag; activation runs Awake/OnEnable/OnDisable through EngineLoop as the engine does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its own Transform as the first entry of its component list and registers itself with
    /// EngineLoop as soon as it is built. Whether it counts as live is worked out from the parent
    /// chain and the asset root, through activeInHierarchy, InScene and ActiveInScene. SetActive
    /// calls EngineLoop.PropagateActive only when that live state actually flips. Component lookups
    /// scan the list in insertion order, and SendMessage and BroadcastMessage reach behaviours only
    /// on live objects, through EngineLoop.SendByName.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAssetRoot;
        internal bool m_dontDestroyOnLoad;
        private readonly Transform m_transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineLoop.RegisterObject(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                        return false;
                }
                return true;
            }
        }

        // Outside any prefab asset (see EngineLoop.CreateAsset / RegisterResource).
        internal bool InScene
        {
            get { return !m_transform.RootTransform.m_gameObject.m_isAssetRoot; }
        }

        // Active in a scene: the state in which its behaviours get messages.
        internal bool ActiveInScene
        {
            get { return !m_destroyed && activeInHierarchy && InScene; }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            bool before = ActiveInScene;
            m_activeSelf = value;
            bool after = ActiveInScene;
            if (before != after)
                EngineLoop.PropagateActive(this, after);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named by each RequireComponent is read here, so a second or
                // third required type is not added, unlike Unity, which adds all three.
                Type needed = require.m_Type0;
                if (needed == null || GetComponentOfType(needed) != null)
                    continue;
                if (needed.IsAbstract || needed.IsInterface)
                {
                    Debug.LogError(string.Format("{0} requires {1}, which can't be added.", type.Name, needed.Name));
                    continue;
                }
                AddComponent(needed);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && ActiveInScene)
                EngineLoop.Activate(behaviour);
            return component;
        }

        internal Component GetComponentOfType(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T)
                    found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        // This object first, then its children depth first; inactive objects are skipped.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in m_transform.m_children)
            {
                found = child.m_gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        // An active object of the scene by name, or by path "parent/child" ("/root/child" from a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            bool fromRoot = name.StartsWith("/");
            foreach (GameObject go in EngineLoop.Objects())
            {
                if (go.name != parts[0] || !go.ActiveInScene)
                    continue;
                if (fromRoot && go.transform.m_parent != null)
                    continue;
                GameObject current = go;
                for (int i = 1; i < parts.Length && current != null; ++i)
                {
                    GameObject next = null;
                    foreach (Transform child in current.transform.m_children)
                    {
                        if (child.m_gameObject.name == parts[i] && child.m_gameObject.m_activeSelf)
                        {
                            next = child.m_gameObject;
                            break;
                        }
                    }
                    current = next;
                }
                if (current != null)
                    return current;
            }
            return null;
        }

        // Needed by the NGUI stand-in (UICamera sends its events, e.g. OnClick, by name).
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = ActiveInScene && EngineLoop.SendByName(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
        }

        // Calls the method on every behaviour of this object and of its active children.
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(this, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError(string.Format("BroadcastMessage {0} has no receiver!", methodName));
        }

        private static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.ActiveInScene)
                return false;
            bool received = EngineLoop.SendByName(go, methodName, parameter);
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (Broadcast(child.m_gameObject, methodName, parameter))
                    received = true;
            }
            return received;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }
}
