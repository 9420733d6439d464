/*
 * A touch button built on a GUITexture or GUIText. When it registers a click, it forwards its menu
 * item to the GUI object's MenuItemClick. The Create overloads build the GameObject and attach the
 * component. Update fills a static list of all buttons on its first run, then polls IsClick.
 * IsClick reads the frame's touches once, caches the result, and claims a finger so that no other
 * button can take the same touch. LateUpdate clears the cached result after the frame. When the
 * claimed finger is lifted, LateUpdate also releases it.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUIElement))]
public class GUIButtonClass : GUIElementClass
{
    /// <summary>
    /// Filled once by the first Update of any button, so buttons created after that are not in the
    /// array.
    /// </summary>
    private static GUIButtonClass[] allGUIButtons;
    private static bool enumeratedGUIClicks;

    private bool clickFlag;
    private bool clickChecked;
    private int lastFingerId = -1;
    private bool resetFingerIdFlag;

    private static string namePrefix = "guib_";

    [HideInInspector]
    public GUIElement gui;

    public static GUIButtonClass Create(Vector2 position, Vector2 size, Texture texture, MENU_ITEM menuItem, Color color)
    {
        GameObject guiObj;
        GUITexture guiTexture;
        GUIButtonClass guiButton;

        guiObj = new GameObject(namePrefix + menuItem);
        guiTexture = (GUITexture) guiObj.AddComponent(typeof(GUITexture));
        guiTexture.texture = texture;
        // The inset is centred on the transform position, and localScale is zero, so the texture
        // is drawn at exactly size pixels around that point.
        guiTexture.pixelInset = new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
        guiTexture.color = color;
        guiObj.transform.localScale = Vector3.zero;
        guiObj.transform.position = position;

        guiButton = (GUIButtonClass) guiObj.AddComponent(typeof(GUIButtonClass));
        guiButton.menuItem = menuItem;
        guiButton.gui = guiTexture;

        return guiButton;
    }

    public static GUIButtonClass Create(Vector2 position, Texture texture, MENU_ITEM menuItem, Color color)
    {
        // The size defaults to the texture's own pixel dimensions.
        return Create(
            position,
            new Vector2(texture.width, texture.height),
            texture,
            menuItem,
            color
        );
    }

    public static GUIButtonClass Create(Vector2 position, Vector2 size, Texture texture, MENU_ITEM menuItem)
    {
        // The colour defaults to mid grey at full alpha.
        return Create(
            position,
            size,
            texture,
            menuItem,
            new Color(0.5f, 0.5f, 0.5f, 1)
        );
    }

    public static GUIButtonClass Create(Vector2 position, Texture texture, MENU_ITEM menuItem)
    {
        return Create(
            position,
            new Vector2(texture.width, texture.height),
            texture,
            menuItem,
            new Color(0.5f, 0.5f, 0.5f, 1)
        );
    }

    public static GUIButtonClass Create(Vector2 position, string label, MENU_ITEM menuItem, Font font)
    {
        GameObject guiObj;
        GUIText guiText;
        GUIButtonClass guiButton;

        guiObj = new GameObject(namePrefix + menuItem);

        guiText = (GUIText) guiObj.AddComponent(typeof(GUIText));
        guiText.text = label;
        guiText.anchor = TextAnchor.MiddleCenter;
        guiText.font = font;
        guiObj.transform.position = position;

        guiButton = (GUIButtonClass) guiObj.AddComponent(typeof(GUIButtonClass));
        guiButton.menuItem = menuItem;
        guiButton.gui = guiText;

        return guiButton;
    }

    public override void Start()
    {
        // Create sets gui itself; this covers buttons added in other ways.
        if (!gui)
            gui = GetComponent(typeof(GUIElement)) as GUIElement;
    }

    public override void Update()
    {
        if (!enumeratedGUIClicks)
        {
            allGUIButtons = FindObjectsOfType(typeof(GUIButtonClass)) as GUIButtonClass[];
            enumeratedGUIClicks = true;
        }

        if (menuItem != MENU_ITEM.DEFAULT && IsClick())
        {
            GUIClass.GetGUIObject().MenuItemClick(menuItem);
        }
    }

    public override void ResetFinger()
    {
        lastFingerId = -1;
        resetFingerIdFlag = false;
        clickChecked = false;
    }

    public override void LateUpdate()
    {
        // Runs after every Update, so the next frame's IsClick reads the touches afresh.
        clickFlag = false;
        clickChecked = false;

        // The finger is released only here, after the frame, so in the frame it ends no button can
        // claim it again.
        if (resetFingerIdFlag)
            ResetFinger();
    }

    public override bool IsClick()
    {
        // Only the first call in a frame reads the touches; later calls return the cached flag.
        if (!clickChecked)
        {
            clickFlag = false;
            int fingerCount = Input.touchCount;
            for (int i = 0; i < fingerCount; ++i)
            {
                Touch t = Input.GetTouch(i);

                // A touch counts only in the frame it begins, and only while no button, this one
                // included, holds its finger id.
                bool isEmptyFinger = (t.phase == TouchPhase.Began);
                for(int j=0; j< allGUIButtons.Length; j++)
                    isEmptyFinger = isEmptyFinger && 
                        (allGUIButtons[j].GetLastFingerId() != t.fingerId);
                // The touch must also land on this element while the element is enabled.
                if (isEmptyFinger &&
                    gui.HitTest(t.position) &&
                    lastFingerId != t.fingerId &&
                    gui.enabled)
                {
                    lastFingerId = t.fingerId;
                    clickFlag = true;
                }

                // A claimed finger that ends or is cancelled is marked for release in LateUpdate.
                if (lastFingerId == t.fingerId)
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    {
                        resetFingerIdFlag = true;
                    }
            }

            clickChecked = true;
        }

        return clickFlag;
    }

    public override int GetLastFingerId()
    {
        return lastFingerId;
    }

    public override void Hide()
    {
        // Releases the finger so a hidden button does not keep blocking it.
        ResetFinger();
        base.Hide();
    }
}
