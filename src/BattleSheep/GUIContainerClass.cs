using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class GUIContainerClass : MonoBehaviour
{
    public MENU_ITEM_CONTAINER menuItemContainer;
    Component[] _GUIElements;
    private static string namePrefix = "guic_";

    public static GUIContainerClass Create(MENU_ITEM_CONTAINER menuItemContainer, Texture texture)
    {
        return Create(menuItemContainer, texture, true);
    }

    public static GUIContainerClass Create(MENU_ITEM_CONTAINER menuItemContainer, Texture texture, bool fit)
    {
        GUIContainerClass result;

        if (texture){
            return Create(menuItemContainer, texture, new Vector2( (float)(Screen.width-texture.width), (float)(Screen.height-texture.height)), fit);
        } 

        object obj = Create(menuItemContainer, texture, new Vector2(0, 0), fit);

        result = (GUIContainerClass) obj;
        return result;
    }

    public static GUIContainerClass Create(MENU_ITEM_CONTAINER menuItemContainer, Texture texture, Vector2 size, bool fit)
    {
        GUIContainerClass result;
        GameObject go = new GameObject(RuntimeServices.op_Addition(namePrefix, menuItemContainer));

        go.transform.position = new Vector3(0.5f, 0.5f, 0);

        if (texture){
			GUITexture guiTexture = (GUITexture) go.AddComponent(typeof(GUITexture));
            
			guiTexture.texture = texture;            

            if (fit)
            {
                size = new Vector2(Screen.width - size.x * Helper.GetScaleFactor(), Screen.height - size.y * Helper.GetScaleFactor());
                guiTexture.pixelInset = new Rect(size.x/2, size.y/2, -size.x, -size.y);
                
            }
            else
            {
				float f2 = go.transform.localScale.x ;
				Vector3 position = go.transform.localScale ;
				float f3 = (  ( (float)(Screen.height) )/( (float)(Screen.width) )) * 1024f / 768f;
				float f1 = f2 * f3;
				
				Vector3 vector3 = new Vector3(f1, position.y, position.z);
				
				go.transform.localScale = vector3;
                
            }
        }
            
        go.AddComponent(typeof(GUIContainerClass));

        GUIContainerClass containerClass = (GUIContainerClass)go.GetComponent(typeof(GUIContainerClass));

        containerClass.menuItemContainer = menuItemContainer;

        result = containerClass;
        return result;
    }

    public static GUIContainerClass Create(MENU_ITEM_CONTAINER menuItemContainer)
    {
        GUIContainerClass result;
        object obj = Create(menuItemContainer, (Texture) null);

        result = (GUIContainerClass) obj;
        return result;
    }

    public virtual void Reset()
    {
        _GUIElements = GetComponentsInChildren(typeof(GUIElementClass), true);
        Component[] _GUIElements1 = _GUIElements;
        int num5 = _GUIElements1.Length;
        for (int i = 0; i < num5; i++ ) {
            GUIElementClass component = (GUIElementClass)_GUIElements1[i];

            component.Reset();
        }
    }

    public virtual void Hide()
    {
        Component[] _GUIElements1 = _GUIElements;
        int num6 = _GUIElements1.Length;
        for (int i = 0; i < num6; i++ ) {
            GUIElementClass component = (GUIElementClass)_GUIElements1[i];

            component.Hide();
        }

        gameObject.active = false;
    }

    public virtual void Unhide()
    {
        Component[] _GUIElements1 = _GUIElements;
        int num8 = _GUIElements1.Length;
        for (int i = 0; i < num8; i++ ) {
            GUIElementClass component = (GUIElementClass)_GUIElements1[i];

            component.Unhide();
        }

        gameObject.active = true;
    }

    public virtual GUIElementClass AddElement(GUIElementClass guiElement)
    {
        GUIElementClass result;
        Helper.ScaleElement(guiElement);
        guiElement.transform.parent = transform;
        result = guiElement;
        return result;
    }

    public virtual GUIElementClass GetGUIElementByMenuItem(MENU_ITEM menuItem)
    {
        GUIElementClass result;
        Component[] _GUIElements1 = _GUIElements;
        int num3 = _GUIElements1.Length;
        int i = 0;
        while (i < num3) {
            GUIElementClass component = (GUIElementClass)_GUIElements1[i];

            if (component.menuItem == menuItem) {
                result = component;
                return result;
            }
            else {
                i++;
            }
        }

        result = null;
        return result;
    }

    public virtual void Delete()
    {
        if (_GUIElements != null) {
            Component[] _GUIElements1 = _GUIElements;
            int num10 = _GUIElements1.Length;
            for (int i = 0; i < num10; i++ ) {
                GUIElementClass component = (GUIElementClass)_GUIElements1[i];

                component.Delete();
            }
        }

        Destroy(gameObject);
    }
}
