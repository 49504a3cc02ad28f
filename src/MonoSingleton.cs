using UnityEngine;

/// <summary>
/// One component of type T per game: Instance builds it on first use, on a GameObject of its own,
/// and calls OnInitialize once.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_instance = null;

    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                new GameObject(typeof(T).Name).AddComponent<T>().CreateSingleton();
            }

            return m_instance;
        }
    }

    public static bool Exists
    {
        get { return m_instance != null; }
    }

    /// <summary>
    /// Makes this component the singleton and initializes it, unless a live one already exists.
    /// </summary>
    public void CreateSingleton()
    {
        if (m_instance != null)
        {
            return;
        }

        m_instance = (T)this;
        OnInitialize();
    }

    public virtual void OnInitialize()
    {
    }

    public virtual void OnFinalize()
    {
    }

    /// <summary>
    /// Keeps the singleton across scene loads.
    /// </summary>
    protected void SetDontDestroy()
    {
        DontDestroyOnLoad(gameObject);
    }

    protected void OnDestroy()
    {
        OnFinalize();

        if (ReferenceEquals(m_instance, this))
        {
            m_instance = null;
        }
    }
}
