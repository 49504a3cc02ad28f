// Stands in for UnityEngine.Component, Behaviour and Transform. A plain stand-in: a Transform holds
// its local position, rotation and scale and its parent and children; world values are worked out
// through the parents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Component and Behaviour reach their object, name and components through the GameObject they
    /// hold, while Transform keeps only local position, rotation and scale with its parent and
    /// child links. Each world value is worked out again through the chain of parents on every
    /// read, and nothing is cached.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        internal override string GetName()
        {
            return ReferenceEquals(m_gameObject, null) ? base.GetName() : m_gameObject.name;
        }

        internal override void SetName(string value)
        {
            if (ReferenceEquals(m_gameObject, null))
                base.SetName(value);
            else
                m_gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            m_gameObject.BroadcastMessage(methodName, parameter, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null)
                    EngineLoop.EnabledChanged(behaviour);
            }
        }

        internal bool isActiveAndEnabled
        {
            get { return m_enabled && !m_destroyed && !ReferenceEquals(m_gameObject, null) && m_gameObject.ActiveInScene; }
        }
    }

    public class Transform : Component
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform()
        {
        }

        internal Transform RootTransform
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                    t = t.m_parent;
                return t;
            }
        }

        // Setting it keeps the world position, rotation and scale, as the engine does.
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if (m_parent == value)
                    return;
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                bool before = m_gameObject.ActiveInScene;
                SetParentRaw(value);
                position = worldPosition;
                rotation = worldRotation;
                m_localScale = m_parent == null ? worldScale : Vector3.Divide(worldScale, m_parent.lossyScale);
                bool after = m_gameObject.ActiveInScene;
                if (before != after)
                    EngineLoop.PropagateActive(m_gameObject, after);
            }
        }

        internal void SetParentRaw(Transform value)
        {
            if (m_parent != null)
                m_parent.m_children.Remove(this);
            m_parent = value;
            if (m_parent != null)
                m_parent.m_children.Add(this);
        }

        public Transform GetChild(int index)
        {
            // An index out of range gives ArgumentOutOfRangeException from the list here, where
            // Unity throws its own UnityException.
            return m_children[index];
        }

        /// <summary>
        /// With no parent this returns without any change, whereas Unity reorders the root objects
        /// of the scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null)
                return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Min(index, m_parent.m_children.Count), this);
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.LocalToWorld(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.WorldToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : Quaternion.Mul(m_parent.rotation, m_localRotation); }
            set { m_localRotation = m_parent == null ? value : Quaternion.Mul(Quaternion.Inverse(m_parent.rotation), value); }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return LocalToWorld(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            return WorldToLocal(position);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 forward = worldPosition - position;
            if (forward.x != 0f || forward.y != 0f || forward.z != 0f)
                rotation = Quaternion.LookRotation(forward, worldUp);
        }

        private Vector3 LocalToWorld(Vector3 p)
        {
            Vector3 q = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? q : m_parent.LocalToWorld(q);
        }

        private Vector3 WorldToLocal(Vector3 p)
        {
            Vector3 q = m_parent == null ? p : m_parent.WorldToLocal(p);
            return Vector3.Divide(Quaternion.Inverse(m_localRotation) * (q - m_localPosition), m_localScale);
        }
    }
}
