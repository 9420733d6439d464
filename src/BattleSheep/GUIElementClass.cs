/*
 * Base component for one menu element, tagged with the menu item that containers search by. Hide,
 * Unhide and Delete act on the element's own GameObject. The other virtual methods are empty
 * defaults for subclasses: IsClick and IsFingerDown return false, and GetLastFingerId returns -1.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIElementClass : MonoBehaviour
{
    public MENU_ITEM menuItem;

    public virtual void Hide()
    {
        gameObject.active = false;
    }

    public virtual void Unhide()
    {
        gameObject.active = true;
    }

    public virtual void Reset()
    {

    }

    public virtual void Delete()
    {
        Destroy(gameObject);
    }

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void LateUpdate()
    {

    }

    public virtual void OnGUI()
    {

    }

    public virtual void SetText(string text)
    {

    }

    public virtual void ResetFinger()
    {

    }

    public virtual bool IsClick()
    {
        return false;
    }

    public virtual int GetLastFingerId()
    {
        return -1;
    }

    public virtual void ResetJoystick()
    {

    }

    public virtual bool IsFingerDown()
    {
        return false;
    }

    public virtual void LatchedFinger(int fingerId)
    {

    }
}
