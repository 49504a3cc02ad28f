/*
 * Collects log lines in a static list, adding a prefix to warnings and errors. It also stores
 * patch progress, which OnGUI draws as "current/max" in a label at the top-left of the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatchLogger : MonoBehaviour
{
    private static int maxProgress;
    private static int currentProgress;
    private static List<string> logs = new List<string>();

    public static void Log(object log)
    {
        // log must not be null; the list grows with every call.
        logs.Add(log.ToString());
    }

    public static void LogWarning(object log)
    {
        logs.Add("Warning: " + log.ToString());
    }

    public static void LogError(object log)
    {
        logs.Add("Error: " + log.ToString());
    }

    public static void ReportMaxProgress(int max)
    {
        maxProgress = max;
    }

    public static void ReportProgress(int curr)
    {
        currentProgress = curr;
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0f, 0f, 640f, 24f), string.Format("{0}/{1}", currentProgress, maxProgress));
    }

}
