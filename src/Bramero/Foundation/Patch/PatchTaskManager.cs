/*
 * Provides one lazily created coroutine host that lives across scene loads. The first Instance
 * access creates a GameObject carrying a PatchTaskComponent and marks it DontDestroyOnLoad.
 * AddTask then starts coroutines on that component, so they keep running when scenes change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Bramero.Foundation.Patch
{
    public class PatchTaskManager
    {
        static PatchTaskManager instance;
        public static PatchTaskManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PatchTaskManager();

                    var go = new GameObject();
                    go.transform.name = "PatchTaskManager";
                    // The component is set before Instance returns, so AddTask can rely on it
                    // being non-null.
                    instance.component = go.AddComponent<PatchTaskComponent>();

                    GameObject.DontDestroyOnLoad(go);
                }
                return instance;
            }
        }

        private PatchTaskComponent component;


        public Coroutine AddTask(IEnumerator routine)
        {
            return component.StartCoroutine(routine);
        }        
    }
}
