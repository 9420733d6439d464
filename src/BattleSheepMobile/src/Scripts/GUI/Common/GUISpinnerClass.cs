/*
 * Implements a horizontal stepper: a left arrow, a right arrow, and `value` of `width` possible
 * pips drawn between them. Create puts it on a new GameObject and turns a normalised position into
 * top-origin screen pixels. OnGUI draws it. Update hit-tests the mouse against the same layout in
 * bottom-origin Input coordinates. A press on the left or right cell steps value by one, and a
 * press on the bar starts a drag that tracks the pointer. Each change is clamped to 0..width and
 * reported through GUIClass's MenuItemClick, except for MENU_ITEM.DEFAULT.
 */
using UnityEngine;

[System.Serializable]
public class GUISpinnerClass : GUIElementClass
{
    /// <summary>
    /// Shared by all spinners and filled once by whichever spinner runs Update first. Nothing shown
    /// resets the flag, so spinners created afterwards are not in the array.
    /// </summary>
    private static GUISpinnerClass[] allGUISpinners;
    private static bool enumeratedGUISpinners;

    public Texture textureLeft;
    public Texture textureRight;
    public Texture texture;
    public Vector2 position;
    public int width;
    public int value = 0;

    /// <summary>
    /// The GameObject name is this prefix followed by the menuItem name.
    /// </summary>
    private static string namePrefix = "guis_";

    /// <summary>
    /// Holds -1 when no drag is active and 1 while a press that started on the bar is held.
    /// </summary>
    private int lastFingerId = -1;

    public static GUISpinnerClass Create(Vector2 position, int width, int value, Texture textureLeft, Texture textureRight, Texture texture, MENU_ITEM menuItem)
    {
        GameObject guiObj;
        GUISpinnerClass guiSpinner;

        guiObj = new GameObject(namePrefix + menuItem);
        guiSpinner = (GUISpinnerClass) guiObj.AddComponent(typeof(GUISpinnerClass));
        guiSpinner.menuItem = menuItem;
        guiSpinner.texture = texture;
        guiSpinner.textureRight = textureRight;
        guiSpinner.textureLeft = textureLeft;
        // 1920/6 hack
        position.x = (position.x - 0.5f) * (1024 * Screen.height) / (Screen.width * 768) + 0.5f;
        // Input y counts up from the bottom, while GUI y counts down from the top. With y = 0.2 on
        // a 1080-high screen, the stored y is 864.
        guiSpinner.position = new Vector2(position.x * Screen.width, (1-position.y)*Screen.height);
        guiSpinner.width = width;
        guiSpinner.value = value;

        return guiSpinner;
    }

    public override void OnGUI()
    {
        var scaleFactor = Helper.GetScaleFactor();
        var rect = new Rect();

        // The halves use integer division on the texture sizes. With a 64 px arrow, a 40 px pip
        // and width 5, the left arrow's x is position.x - (32 + 20 * 6 * 1.2) * s = position.x -
        // 176 * s.
        rect = new Rect(
            position.x - (textureLeft.width / 2 + (texture.width / 2 * (width + 1)) * 1.2f) * scaleFactor,
            position.y - (textureLeft.height / 2) * scaleFactor,
            textureLeft.width * scaleFactor, textureLeft.height * scaleFactor);
        GUI.DrawTexture(rect, textureLeft);

        // Mirrors the left arrow: with the same numbers, x = position.x + 112 * s, so the arrow is
        // centred 144 * s right of position.
        rect = new Rect(
            position.x - (textureRight.width / 2 - (texture.width / 2 * (width + 1)) * 1.2f) * scaleFactor,
            position.y - (textureRight.height / 2) * scaleFactor,
            textureRight.width * scaleFactor, textureRight.height * scaleFactor);
        GUI.DrawTexture(rect, textureRight);

        // Only filled slots are drawn, so value 0 shows arrows alone. Pip i's left edge is
        // position.x + 40 * (i - 2.4) * 1.2 * s when width is 5.
        for (var i = 0; i < value; ++i)
        {
            rect = new Rect(
                position.x + (texture.width) * (i - (width - 0.2f) / 2) * 1.2f * scaleFactor,
                position.y - (texture.height / 2) * scaleFactor,
                texture.width * scaleFactor, texture.height * scaleFactor);
            GUI.DrawTexture(rect, texture);
        }
    }

    public override void Update()
    {
        if (!enumeratedGUISpinners)
        {
            allGUISpinners = FindObjectsOfType(typeof(GUISpinnerClass)) as GUISpinnerClass[];
            enumeratedGUISpinners = true;
        }

        // Calculate bounds.
        float scaleFactor = Helper.GetScaleFactor();
        // With the example sizes this gives (64 + 40 * 5.5 * 1.2) * s = 328 * s.
        var rectWidth = (textureLeft.width + texture.width * (width + 0.5f) * 1.2f) * scaleFactor;
        var rectHeight = textureLeft.height * scaleFactor;
        // The rect is built in Input coordinates, so position.y is flipped back and the rect's
        // bottom edge is used as its y.
        Rect rect = new
            Rect(position.x - rectWidth / 2,
            (Screen.height - (position.y + rectHeight / 2)),
            rectWidth, rectHeight);

        // -1 means no press landed on the control this frame.
        int i = -1;

        // Compute the mouse/touch and respond to a single event.

        if(Input.GetMouseButtonDown(0))
            if (rect.Contains(Input.mousePosition))
                i =
                    (int)((Input.mousePosition.x - position.x + rectWidth / 2) /
                    rectWidth * (width + 2));

        // The rect is split into width + 2 equal cells. Cell 0 decrements, cell width + 1
        // increments, and any cell between starts a drag. With width 5 there are 7 cells of about
        // 46.9 * s each.
        if (i >= 0)
            if (i == 0) // Less
            {
                // Clamps at 0, but MenuItemClick still fires even when value was already 0.
                value = Mathf.Max(0, value - 1);
                if (menuItem != MENU_ITEM.DEFAULT)
                    GUIClass.GetGUIObject().MenuItemClick(menuItem);
            }
            else if (i > width) // More
            {
                value = Mathf.Min(width, value + 1);
                if (menuItem != MENU_ITEM.DEFAULT)
                    GUIClass.GetGUIObject().MenuItemClick(menuItem);
            }
            else
                lastFingerId = 1;

        // This also runs in the frame the drag starts, so a tap on the bar sets value right away.
        if(GetLastFingerId() >= 0)
        {
            // If the finger moves on the bar.
            i = (int)((Input.mousePosition.x - position.x + rectWidth / 2) /
                rectWidth * (width + 2) - 0.5f);
            i = Mathf.Max(0, Mathf.Min(width, i));
            // The click is reported only when value actually changes, so holding still fires
            // nothing.
            if (i != value)
            {
                value = i;
                if (menuItem != MENU_ITEM.DEFAULT)
                    GUIClass.GetGUIObject().MenuItemClick(menuItem);
            }
        }

        // Cleared after this frame's position has been applied, so the release point still counts.
        if (Input.GetMouseButtonUp(0))
            lastFingerId = -1;
    }

    /// <summary>
    /// Returns 1 while the spinner is being dragged and -1 otherwise.
    /// </summary>
    public override int GetLastFingerId()
    {
        return lastFingerId;
    }
}
