/*
 * Fires Animator triggers from keyboard input. Each frame, every listed key pressed that frame
 * sets its paired trigger on the Animator attached to the same object.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationKeyCodeTrigger : MonoBehaviour
{
    [System.Serializable]
    public class TriggerInfo
    {
        public KeyCode KeyCode = KeyCode.Space;
        public string TriggerName = string.Empty;
    }

    [SerializeField]
    private List<TriggerInfo> triggerInfoList = null;

    private Animator anim = null;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The Animator is fetched lazily on the first Update, which then returns early, so key
        // presses are only checked from the second frame on.
        if (anim == null)
        {
            anim = GetComponent<Animator>();
            return;
        }

        // Entries may share a key, and each of them then sets its own trigger in the same frame.
        foreach (TriggerInfo eachInfo in triggerInfoList)
        {
            if (Input.GetKeyDown(eachInfo.KeyCode))
            {
                anim.SetTrigger(eachInfo.TriggerName);
            }
        }
    }
}
