using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The popups one screen or popup has opened, newest last, and the ones queued to open one after
/// another. A popup counts as closed once IsOpen is false.
/// </summary>
public class PopupTrack
{
    private List<Popup> openList = new List<Popup>();
    private Queue<Popup> waitQueue = new Queue<Popup>();
    private bool tracking = false;

    /// <summary>
    /// Opens the popup at once, above the ones already open.
    /// </summary>
    public void Show(Popup popup)
    {
        RemoveClosed();
        openList.Add(popup);
        popup.Open();
    }

    /// <summary>
    /// Queues the popup without opening it; StartTrack opens the queue.
    /// </summary>
    public void Add(Popup popup)
    {
        waitQueue.Enqueue(popup);
    }

    /// <summary>
    /// Opens the queued popups in order, each when the one before it has closed. Popups added
    /// while the track runs join the end of it.
    /// </summary>
    public void StartTrack()
    {
        if (tracking)
        {
            return;
        }

        OpenNext();
    }

    /// <summary>
    /// Closes the newest open popup, its own nested popups first. False when none is open.
    /// </summary>
    public bool OnBack()
    {
        RemoveClosed();
        if (openList.Count == 0)
        {
            return false;
        }

        return openList[openList.Count - 1].OnBack();
    }

    /// <summary>
    /// Closes the open popups, newest first, then the queued ones that never opened.
    /// </summary>
    public void CloseAll()
    {
        RemoveClosed();
        var closeList = new List<Popup>(openList);
        closeList.Reverse();
        closeList.AddRange(waitQueue);
        openList.Clear();
        waitQueue.Clear();

        foreach (var popup in closeList)
        {
            if (popup != null)
            {
                popup.Close();
            }
        }
    }

    private void OpenNext()
    {
        tracking = waitQueue.Count > 0;
        if (!tracking)
        {
            return;
        }

        var popup = waitQueue.Dequeue();
        Show(popup);
        CoroutineTaskManager.AddTask(WaitClose(popup));
    }

    private IEnumerator WaitClose(Popup popup)
    {
        while (popup != null && popup.IsOpen)
        {
            yield return null;
        }

        OpenNext();
    }

    private void RemoveClosed()
    {
        openList.RemoveAll(p => p == null || !p.IsOpen);
    }
}
