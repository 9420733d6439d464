/*
 * An on-screen joystick drawn as a GUITexture. It turns the touch that holds it into a position of
 * about -1..1 on each axis, with an optional dead zone and rescaling. Start derives the touch area
 * and the clamp bounds from the texture's pixel inset. Each Update latches onto a finger that hits
 * the texture, and tells every other joystick to drop that finger. It then follows the finger,
 * even outside the texture, clamped to the bounds, and resets when the finger lifts or no touches
 * remain. The stick brightens while held and dims when it is reset.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
public class GUIJoystickClass : GUIElementClass
{
    private static GUIJoystickClass[] allGUIJoysticks;
    private static bool enumeratedGUIJoysticks;

    private static string namePrefix = "guij_";

    public Vector2 deadZone = Vector2.zero;
    public bool normalize = false;
    public Vector2 position;

    private int lastFingerId = -1;
    private Vector2 p = Vector2.zero;

    [HideInInspector]
    public GUITexture gui;

    private Rect defaultRect;
    private Boundary guiBoundary = new Boundary();
    private Vector2 guiTouchOffset;
    private Vector2 guiCenter;

    /// <summary>
    /// gui is not set here; Start fetches the GUITexture itself.
    /// </summary>
    public static GUIJoystickClass Create(Vector2 position, Vector2 size, Texture texture, MENU_ITEM menuItem, Vector2 deadZone, bool normalize)
    {
        GameObject guiObj;
        GUITexture guiTexture;
        GUIJoystickClass guiJoystick;

        guiObj = new GameObject(namePrefix + menuItem);
        guiTexture = (GUITexture) guiObj.AddComponent(typeof(GUITexture));
        guiTexture.texture = texture;
        guiTexture.pixelInset = new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
        // Transform
        guiObj.transform.localScale = Vector3.zero;
        guiObj.transform.position = position;

        guiJoystick = (GUIJoystickClass) guiObj.AddComponent(typeof(GUIJoystickClass));
        guiJoystick.menuItem = menuItem;
        guiJoystick.deadZone = deadZone;
        guiJoystick.normalize = normalize;

        return guiJoystick;
    }

    public static GUIJoystickClass Create(Vector2 position, Vector2 size, Texture texture, MENU_ITEM menuItem)
    {
        return Create(
            position,
            size,
            texture,
            menuItem,
            Vector2.zero,
            false
        );
    }

    public override void Start()
    {
        gui = GetComponent(typeof(GUITexture)) as GUITexture;
        defaultRect = gui.pixelInset;
        // With Create's inset for a 100x100 texture (-50,-50,100,100): offset 50, centre 0, and x
        // and y are clamped to -100..0.
        guiTouchOffset.x = defaultRect.width * 0.5f;
        guiTouchOffset.y = defaultRect.height * 0.5f;
        guiCenter.x = defaultRect.x + guiTouchOffset.x;
        guiCenter.y = defaultRect.y + guiTouchOffset.y;
        guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
        guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
        guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
        guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
    }

    public override void ResetJoystick()
    {
        // Puts p back at the inset corner, which the formula below maps to 0 on each axis, e.g.
        // (-50 + 50 - 0) / 50 = 0.
        p.x = defaultRect.x;
        p.y = defaultRect.y;
        lastFingerId = -1;
        position = Vector2.zero;
        if (gui.color.a > 0.2f)
        {
            Color color = gui.color;
            color.a = 0.35f;
            gui.color = color;
        }
    }

    public override bool IsFingerDown()
    {
        return lastFingerId != -1;
    }

    public override void LatchedFinger(int fingerId)
    {
        // Called by another joystick that has just latched this finger, so only one joystick
        // follows it.
        if (lastFingerId == fingerId)
            ResetJoystick();
    }

    public override void Update()
    {
        if (!enumeratedGUIJoysticks)
        {
            allGUIJoysticks = FindObjectsOfType(typeof(GUIJoystickClass)) as GUIJoystickClass[];
            enumeratedGUIJoysticks = true;
        }

        int count = Input.touchCount;

        // No touches at all resets the stick even if no end phase was seen.
        if (count == 0)
        {
            ResetJoystick();
        }

        for (int i = 0; i < count; i++)
        {
            Touch t = Input.GetTouch(i);
            var tpos = t.position - guiTouchOffset;

            bool isFixedTouchOnThisGUI = false;

            if (gui.HitTest(t.position))
                isFixedTouchOnThisGUI = true;

            if (isFixedTouchOnThisGUI)
                if (lastFingerId == -1 || lastFingerId != t.fingerId)
                {
                    lastFingerId = t.fingerId;
                    foreach (GUIJoystickClass guiStick in allGUIJoysticks)
                    {
                        if (guiStick != this)
                            guiStick.LatchedFinger(t.fingerId);
                    }
                }

            if (lastFingerId == t.fingerId)
            {
                if (gui.color.a < 0.5f)
                {
                    Color color = gui.color;
                    color.a = 0.5f;
                    gui.color = color;
                }

                // Converts the transform's normalised position to pixels; e.g. width 800 and x
                // 0.25 put the centre at 200, so a touch at 230 gives 180 - 200 = -20.
                p.x = Mathf.Clamp(tpos.x - Screen.width * transform.position.x, guiBoundary.min.x, guiBoundary.max.x);
                p.y = Mathf.Clamp(tpos.y - Screen.height * transform.position.y, guiBoundary.min.y, guiBoundary.max.y);

                // The reset comes after p is set, so the frame the finger lifts reports 0.
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    ResetJoystick();
                }
            }
        }

        // Scales p so the inset's half-size maps to 1; the example -20 gives (-20 + 50 - 0) / 50 =
        // 0.6.
        position.x = (p.x + guiTouchOffset.x - guiCenter.x) / guiTouchOffset.x;
        position.y = (p.y + guiTouchOffset.y - guiCenter.y) / guiTouchOffset.y;

        float absoluteX = Mathf.Abs(position.x);
        float absoluteY = Mathf.Abs(position.y);

        // Each axis has its own dead zone; with normalize the rest is stretched back to 0..1, e.g.
        // dead zone 0.2 and 0.6 give (0.6 - 0.2) / 0.8 = 0.5.
        if (absoluteX < deadZone.x)
        {
            // Report the joystick as being at the center if it has not moved beyond the deadZone.
            position.x = 0;
        }
        else if (normalize)
        {
            // Rescale the output after taking the deadZone into account.
            position.x = Mathf.Sign(position.x) * (absoluteX - deadZone.x) / (1 - deadZone.x);
        }
        if (absoluteY < deadZone.y)
        {
            // Report the joystick as being at the center if it has not moved beyond the deadZone.
            position.y = 0;
        }
        else if (normalize)
        {
            // Rescale the output after taking the deadZone into account.
            position.y = Mathf.Sign(position.y) * (absoluteY - deadZone.y) / (1 - deadZone.y);
        }

    }

    public override void Hide()
    {
        base.Hide();
    }
}
