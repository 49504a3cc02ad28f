/*
 * Base class for popups. CreatePopup instantiates the subclass's PrefabPath prefab under the given
 * parent or UICamera.first and leaves it inactive until Open. Close runs OnClose, closes any
 * nested popups in popupTrack, then hides and destroys the object.
 */
using UnityEngine;

public abstract class Popup : MonoBehaviour
{
    /// <summary>
    /// Destroy takes effect only later in the frame, so this flag lets IsOpen turn false
    /// immediately after Close.
    /// </summary>
    bool isAlive = true;
    protected PopupTrack popupTrack = new PopupTrack();
    protected bool CloseableByBackButton = true;

    protected abstract void OnOpen();
    protected abstract void OnClose();

    public bool IsOpen
    {
        get
        {
            return isAlive && gameObject.activeSelf;
        }
    }
    public PopupTrack NestedTrack
    {
        get
        {
            return popupTrack;
        }
    }

    public static T CreatePopup<T>(Transform parent = null) where T : Popup
    {
        var target = GenericPrefab.Instantiate<T>();

        if (parent == null)
            target.transform.SetParentEx(UICamera.first.transform);
        else
            target.transform.SetParentEx(parent);

        target.gameObject.SetActive(false);

        return target;
    }

    /// <summary>
    /// Returns true on every path, so the back press is always consumed. A popup that is not
    /// closeable by back simply stays open.
    /// </summary>
    public bool OnBack()
    {
        // 하위 UI를 먼저 닫는다.
        if (NestedTrack.OnBack())
            return true;
        if (CloseableByBackButton)
            Close();

        return true;
    }

    public void Open()
    {
        OnOpen();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        OnClose();
        popupTrack.CloseAll();
        gameObject.SetActive(false);
        DestroyNow();
    }
    void DestroyNow()
    {
        isAlive = false;
        Destroy(gameObject);
    }
}
