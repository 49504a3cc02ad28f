using System;
using UnityEngine;

/// <summary>
/// Class-only. It is read with inherit false, so a subclass needs its own PrefabPath.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PrefabPathAttribute : System.Attribute
{
    string path;

    public string Path
    {
        get
        {
            return path;
        }
    }

    public PrefabPathAttribute(string path)
    {
        this.path = path;
    }
}

public static class GenericPrefab
{
    /// <summary>
    /// 클래스에 프리팹 경로 정보가 기록되어 있는지 확인 및 획득
    /// </summary>
    static string GetPrefabPathAttribute(Type type)
    {
        // Stays null when the type has no PrefabPath.
        string path = null;

        PrefabPathAttribute attr = AttributeHelper.GetCustomAttribute<PrefabPathAttribute>(type, false);

        if (attr != null)
        {
            path = attr.Path;
        }

        return path;
    }
    /// <summary>
    /// 프리팹 일반화 로딩
    /// </summary>
    public static T InstantiatePrefab<T>(UnityEngine.Object prefab) where T : MonoBehaviour
    {
        // The prefab must be a GameObject. Returns null if the instance has no T component.
        return (UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<T>();
    }

    /// <summary>
    /// T가 가진 PrefabPath 를 읽어서 프리팹을 인스턴스화 한 후 T 컴포넌트 리턴
    /// </summary>
    public static T Instantiate<T>() where T : MonoBehaviour
    {
        // The path is relative to a Resources folder, e.g. "Prefabs/Logic/FadeInOut" for
        // FadeInOut. It is loaded synchronously on every call, without caching.
        return (UnityEngine.Object.Instantiate(Resources.Load(GetPrefabPathAttribute(typeof(T))), Vector3.zero, Quaternion.identity) as GameObject).GetComponent<T>();
    }
}
