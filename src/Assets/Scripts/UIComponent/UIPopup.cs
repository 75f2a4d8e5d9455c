/*
 * Base class for popups: it stores a close callback and provides an OnEscape hook, empty by
 * default, that subclasses override to close themselves.
 */
using UnityEngine;

public class UIPopup : MonoBehaviour
{
    public delegate void delPopupClosed();
    public delPopupClosed m_delClose;

    public void SetCloseDel(delPopupClosed del)
    {
        m_delClose = del;
    }
    public virtual void OnEscape()
    {
    }
}
