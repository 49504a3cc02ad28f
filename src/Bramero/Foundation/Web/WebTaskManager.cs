using System.Collections;
using UnityEngine;

namespace Bramero.Foundation.Web
{
    /// <summary>
    /// Runs web coroutines for code that is not a MonoBehaviour, on a host GameObject it creates
    /// on first use and keeps across scene loads (as PatchTaskManager does for patches).
    /// </summary>
    public static class WebTaskManager
    {
        private static WebTaskComponent component;

        public static Coroutine StartTask(IEnumerator routine)
        {
            if (component == null)
            {
                var go = new GameObject();
                go.transform.name = "WebTaskManager";
                component = go.AddComponent<WebTaskComponent>();
                GameObject.DontDestroyOnLoad(go);
            }
            return component.StartCoroutine(routine);
        }
    }

    /// <summary>
    /// Host of WebTaskManager's coroutines; adds nothing to MonoBehaviour.
    /// </summary>
    public class WebTaskComponent : MonoBehaviour
    {
    }
}
