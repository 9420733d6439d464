/*
 * Serves as the GUI root: one GUIClass component, found lazily and cached, owns GUIContainerClass
 * children listed in a static array. Reset fills that array, and ActivateContainer and
 * DeleteContainer require it to have run, since both iterate it without a null check.
 * ActivateContainer shows the matching container and hides the rest. Element lookups search either
 * the active container or every listed container. MenuItemClick is the virtual hook the spinner
 * reports changes through.
 */
using UnityEngine;

[System.Serializable]
public class GUIClass : MonoBehaviour
{
    /// <summary>
    /// Unity's overloaded bool treats a destroyed object as false, so GetGUIObject finds a new root
    /// after the cached one is destroyed.
    /// </summary>
    private static GUIClass _guiObject;
    /// <summary>
    /// A snapshot taken by Reset. Containers added later through AddContainer are missing until
    /// Reset runs again.
    /// </summary>
    private static Component[] _GUIContainers;

    /// <summary>
    /// Starts as DEFAULT, so activating DEFAULT before any other container does nothing.
    /// </summary>
    private static MENU_ITEM_CONTAINER activeMenuItemContainer = MENU_ITEM_CONTAINER.DEFAULT;

    public static GUIClass GetGUIObject()
    {
        if (!_guiObject)
            _guiObject = FindObjectOfType(typeof(GUIClass)) as GUIClass;

        return _guiObject;
    }

    public static void Reset()
    {
        // The true argument includes inactive children, so hidden containers are found and reset
        // too.
        _GUIContainers = GetGUIObject().GetComponentsInChildren(typeof(GUIContainerClass), true);

        foreach (GUIContainerClass element in _GUIContainers)
        {
            element.Reset();
        }
    }

    public static void ActivateContainer(MENU_ITEM_CONTAINER menuItemContainer)
    {
        // Repeating the current container returns early, so a Reset in between does not re-apply
        // Hide/Unhide.
        if (menuItemContainer == activeMenuItemContainer)
            return;

        foreach (GUIContainerClass guiContainer in _GUIContainers)
        {
            if (guiContainer.menuItemContainer == menuItemContainer)
                guiContainer.Unhide();
            else
                guiContainer.Hide();
        }
        activeMenuItemContainer = menuItemContainer;
    }

    public virtual void MenuItemClick(MENU_ITEM menuItem)
    {
    }

    public virtual void iPad()
    {
    }

    public static GUIContainerClass AddContainer(MENU_ITEM_CONTAINER menuItemContainer, Texture texture)
    {
        // The short overload defaults fit to true.
        return AddContainer(menuItemContainer, texture, true);
    }

    public static GUIContainerClass AddContainer(MENU_ITEM_CONTAINER menuItemContainer, Texture texture,
        Vector2 size, bool fit)
    {
        GUIContainerClass guiContainer;
        guiContainer = GUIContainerClass.Create(menuItemContainer, texture, size, fit);
        // Parenting under the root is what lets a later Reset find this container.
        guiContainer.transform.parent = GetGUIObject().transform;

        return guiContainer;
    }

    public static GUIContainerClass AddContainer(MENU_ITEM_CONTAINER menuItemContainer, Texture texture, bool fit)
    {
        GUIContainerClass guiContainer;
        guiContainer = GUIContainerClass.Create(menuItemContainer, texture, fit);
        guiContainer.transform.parent = GetGUIObject().transform;

        return guiContainer;
    }

    public static void DeleteContainer(MENU_ITEM_CONTAINER menuItemContainer)
    {
        foreach (GUIContainerClass guiContainer in _GUIContainers)
        {
            // The truth test skips entries destroyed since the last Reset.
            if (guiContainer && guiContainer.menuItemContainer == menuItemContainer)
                guiContainer.Delete();
        }
    }

    public static GUIElementClass GetGUIElementByMenuItem(MENU_ITEM menuItem)
    {
        if (_GUIContainers != null)
            foreach (GUIContainerClass guiContainer in _GUIContainers)
            {
                // Returns the first active container's answer even when it is null, without trying
                // other containers.
                if (guiContainer.menuItemContainer == activeMenuItemContainer)
                    return guiContainer.GetGUIElementByMenuItem(menuItem);
            }

        return null;
    }

    public static GUIElementClass GetGUIElementByMenuItem(MENU_ITEM menuItem, bool all)
    {
        if (!all)
            return GetGUIElementByMenuItem(menuItem);
        else
        {
            // Searches containers in Reset order and returns the first non-null match, or null
            // when nothing was found or Reset never ran.
            if (_GUIContainers != null)
                foreach (GUIContainerClass guiContainer in _GUIContainers)
                {
                    GUIElementClass guiElement = guiContainer.GetGUIElementByMenuItem(menuItem);
                    if (guiElement)
                        return guiElement;
                }
            return null;
        }
    }
}
