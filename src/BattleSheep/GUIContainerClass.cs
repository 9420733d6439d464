/*
 * Creates and manages a GameObject that groups GUI elements under one menu container id and can
 * draw a background texture. Each Create overload ends in the four-argument version. That version
 * names the object after the container id, optionally adds and sizes a GUITexture, and attaches
 * this component. Reset stores the child elements in an array, and Hide, Unhide and
 * GetGUIElementByMenuItem walk that array. Reset therefore has to run after elements are added and
 * before those calls.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIContainerClass : MonoBehaviour
{
    public MENU_ITEM_CONTAINER menuItemContainer;
    Component[] _GUIElements;
    /// <summary>
    /// Name prefix for created objects; joined with the container enum, so each container object
    /// reads as "guic_" plus the enum member name.
    /// </summary>
    private static string namePrefix = "guic_";

    public static GUIContainerClass Create(MENU_ITEM_CONTAINER menuItemContainer, Texture texture)
    {
        return Create(menuItemContainer, texture, true);
    }

    public static GUIContainerClass Create(MENU_ITEM_CONTAINER menuItemContainer, Texture texture, bool fit)
    {
        if (texture){
            // Passes the screen space left around the texture. On a 1024x768 screen, a 512x256
            // texture gives (512, 512); with a scale factor of 1, the fit branch turns that back
            // into 512x256.
            return Create(menuItemContainer, texture, new Vector2(Screen.width-texture.width, Screen.height-texture.height), fit);
        } 

        // With no texture the size is never read, because the four-argument Create only uses it
        // inside its texture branch.
        return Create(menuItemContainer, texture, new Vector2(0, 0), fit);
    }

    public static GUIContainerClass Create(MENU_ITEM_CONTAINER menuItemContainer, Texture texture, Vector2 size, bool fit)
    {
        GameObject go = new GameObject(namePrefix + menuItemContainer);

        // GUITexture objects are placed in viewport coordinates, so (0.5, 0.5) puts the texture's
        // anchor at the screen centre.
        go.transform.position = new Vector3(0.5f, 0.5f, 0);

        if (texture){
			GUITexture guiTexture = (GUITexture) go.AddComponent(typeof(GUITexture));
            
			guiTexture.texture = texture;            

            if (fit)
            {
                size = new Vector2(Screen.width - size.x * Helper.GetScaleFactor(), Screen.height - size.y * Helper.GetScaleFactor());
                // A half-size offset with a negated width and height spans the area around the
                // centre. A 512x256 size gives Rect(256, 128, -512, -256), reaching 256 pixels
                // either side horizontally.
                guiTexture.pixelInset = new Rect(size.x/2, size.y/2, -size.x, -size.y);
                
            }
            else
            {
				Vector3 scale = go.transform.localScale;
				// Corrects the width for aspect ratio relative to 4:3. At 1024x768 the factor is
				// 1; at 1280x720 it is 0.5625 * 1.333 = 0.75.
				go.transform.localScale = new Vector3(scale.x * ((float)Screen.height / Screen.width * 1024f / 768f), scale.y, scale.z);
                
            }
        }
            
        GUIContainerClass containerClass = (GUIContainerClass)go.AddComponent(typeof(GUIContainerClass));

        containerClass.menuItemContainer = menuItemContainer;

        return containerClass;
    }

    public static GUIContainerClass Create(MENU_ITEM_CONTAINER menuItemContainer)
    {
        return Create(menuItemContainer, (Texture) null);
    }

    public virtual void Reset()
    {
        // The true argument includes inactive children, so elements of a hidden container are
        // still collected; elements added after this call are not in the array.
        _GUIElements = GetComponentsInChildren(typeof(GUIElementClass), true);
        foreach (GUIElementClass component in _GUIElements) {
            component.Reset();
        }
    }

    public virtual void Hide()
    {
        foreach (GUIElementClass component in _GUIElements) {
            component.Hide();
        }

        // Deactivating the container's own object also takes its children off screen.
        gameObject.active = false;
    }

    public virtual void Unhide()
    {
        foreach (GUIElementClass component in _GUIElements) {
            component.Unhide();
        }

        gameObject.active = true;
    }

    public virtual GUIElementClass AddElement(GUIElementClass guiElement)
    {
        // Scales the element before reparenting, so the scaling is applied while the element is
        // not yet under this container.
        Helper.ScaleElement(guiElement);
        guiElement.transform.parent = transform;
        return guiElement;
    }

    public virtual GUIElementClass GetGUIElementByMenuItem(MENU_ITEM menuItem)
    {
        // Returns the first element whose menu item matches, or null when none does.
        foreach (GUIElementClass component in _GUIElements) {
            if (component.menuItem == menuItem) {
                return component;
            }
        }

        return null;
    }

    public virtual void Delete()
    {
        // The null check lets a container be deleted even if Reset never filled the array.
        if (_GUIElements != null) {
            foreach (GUIElementClass component in _GUIElements) {
                component.Delete();
            }
        }

        Destroy(gameObject);
    }
}
