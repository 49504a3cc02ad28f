// Part of the UnityEngine stand-in (plain, not engine code): Object.Instantiate's copy. A new
// GameObject per node and a new component per component; fields are copied the way the engine's
// serializer copies them (see CopyField), references into the copied hierarchy point to the copy,
// [Serializable] plain objects, arrays and lists are copied the same way, other references
// (outside objects, assets) are kept. Awake/OnEnable of the copy run once everything is copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Their state is set up by the copy itself, not by copying fields.
        private static readonly HashSet<Type> s_engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject),
        };

        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

            GameObject sourceRoot = original as GameObject;
            if (ReferenceEquals(sourceRoot, null) && original is Component)
                sourceRoot = ((Component)original).gameObject;
            if (ReferenceEquals(sourceRoot, null))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneNode(sourceRoot, null, map, pairs);
            root.name = sourceRoot.name + "(Clone)";
            Transform from = sourceRoot.transform;
            root.transform.m_localPosition = placed ? position : from.position;
            root.transform.m_localRotation = placed ? rotation : from.rotation;
            root.transform.m_localScale = from.m_localScale;
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
                Behaviour behaviour = pair.Key as Behaviour;
                if (!ReferenceEquals(behaviour, null))
                    ((Behaviour)pair.Value).m_enabled = behaviour.m_enabled;
            }
            if (root.ActiveInScene)
                EngineLoop.PropagateActive(root, true);
            return (Object)map[original];
        }

        private static GameObject CloneNode(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.m_localPosition = source.transform.m_localPosition;
            go.transform.m_localRotation = source.transform.m_localRotation;
            go.transform.m_localScale = source.transform.m_localScale;
            if (!ReferenceEquals(parent, null))
                go.transform.SetParentRaw(parent);
            foreach (Component component in source.m_components)
            {
                if (component is Transform || component.m_destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            foreach (Transform child in source.transform.m_children)
                CloneNode(child.m_gameObject, go.transform, map, pairs);
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object) && !s_engineBases.Contains(t); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(InstanceFields))
                {
                    if (standIn ? IsNotSerialized(field) : !IsSerializedField(field))
                        continue;
                    field.SetValue(target, Copy(field.GetValue(source), map));
                }
            }
        }

        // The fields the engine serializes in project classes: public or [SerializeField], not
        // [NonSerialized] or readonly, of a type it can store. The stand-ins' own classes are plain
        // holders, so all their fields are copied.
        private static bool IsSerializedField(FieldInfo field)
        {
            if (IsNotSerialized(field) || field.IsInitOnly)
                return false;
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
                return false;
            return IsSerializableType(field.FieldType);
        }

        private static bool IsNotSerialized(FieldInfo field)
        {
            return field.IsDefined(typeof(NonSerializedAttribute), false);
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && IsSerializableType(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(type.GetGenericArguments()[0]);
            if (type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type))
                return false;
            return IsSerializableClass(type) && type.Assembly != typeof(object).Assembly;
        }

        private static object Copy(object value, Dictionary<object, object> map)
        {
            // A null stays null here, while Unity's serializer puts a new instance into a null
            // field whose type is a [Serializable] class.
            if (value == null)
                return null;
            Object engineObject = value as Object;
            if (!ReferenceEquals(engineObject, null))
            {
                object mapped;
                return map.TryGetValue(engineObject, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate)
                return value;
            if (type.IsValueType)
            {
                // value is a boxed copy of its own: fix its fields in place.
                if (!type.Assembly.Equals(typeof(object).Assembly))
                    CopyFields(value, value, map);
                return value;
            }
            // Unlike Unity's serializer, which gives each field its own copy of a plain object,
            // array or list and stops nesting plain objects at ten levels, this map lets fields
            // that shared one value share its copy, and a cycle is copied as a cycle.
            object done;
            if (map.TryGetValue(value, out done))
                return done;

            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                    return value;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; ++i)
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type, list.Count);
                map[value] = copy;
                foreach (object item in list)
                    copy.Add(Copy(item, map));
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dictionary = (IDictionary)value;
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry entry in dictionary)
                    copy[Copy(entry.Key, map)] = Copy(entry.Value, map);
                return copy;
            }
            if (IsSerializableClass(type) && type.Assembly != typeof(object).Assembly)
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
