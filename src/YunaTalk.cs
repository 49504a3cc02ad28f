/*
 * Shows the character's speech bubble. Initialize displays the table's first line and starts an
 * endless coroutine that fades the bubble in, waits IntroDuration, fades it out, waits
 * OutroDuration and then picks another random line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class YunaTalk : MonoBehaviour
{
    [SerializeField]
    GameObject animationRoot;

    [SerializeField]
    UILabel text;

    public float IntroDuration = 6;

    public float OutroDuration = 6;

    public void Initialize(TableManager tableManager)
    {
        this.text.text = tableManager.GetFirstConversation();
        var scriptList = tableManager.GetRandomConversationList();
        CoroutineTaskManager.AddTask(RandomConverasation(scriptList));
    }

    IEnumerator RandomConverasation(List<string> script)
    {
        var scriptCount = script.Count;
        var ani = this.animationRoot.GetComponent<Animation>();

        int currentScriptIndex = UnityEngine.Random.Range(0, scriptCount);
        while (true)
        {
            ani.Play("Girl_talk_fade_in_fix");
            yield return new WaitForSeconds(this.IntroDuration);

            ani.Play("Girl_talk_fade_out_fix");
            yield return new WaitForSeconds(this.OutroDuration);

            // A random step from 1 to count-1, taken modulo count, always lands on a different
            // line: with 5 lines and index 3, a step of 4 gives 7 % 5 = 2. With a single line,
            // Range(1, 1) returns 1 and the same line repeats.
            currentScriptIndex += UnityEngine.Random.Range(1, scriptCount);
            currentScriptIndex %= scriptCount;
            this.text.text = script[currentScriptIndex];
            
        }
    }
}
