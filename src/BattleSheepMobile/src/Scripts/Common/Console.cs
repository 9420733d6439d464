/*
 * A small debug console that is toggled on screen and shows a running frame-rate readout. All of
 * its state is static and shared by every instance. AddMessage stamps each message with the fixed
 * time, stores it, echoes it to the Unity log and scrolls the view to the newest lines. Update
 * keeps a frame-rate average for each interval, and OnGUI draws the toggle, up to STRING_COUNT
 * lines and a scrollbar once there are more lines than fit.
 */
using UnityEngine;

[System.Serializable]
public class Console : MonoBehaviour
{
    private static bool openConsoleFlag;
    private static int startNumber;

    public float updateInterval = 0.5f;
    private static float accum;
    private static int frames;
    private static float timeleft;
    private static float FPS;

    /// <summary>
    /// Number of visible rows; rows are STRING_HEIGHT pixels apart, so the scrollbar is 22 * 13 =
    /// 286 pixels tall.
    /// </summary>
    private static int STRING_COUNT = 22;
    private static int STRING_WIDTH = 430;
    private static int STRING_HEIGHT = 13;

    private static UnityScript.Lang.Array consoleContent = new UnityScript.Lang.Array();
    public static void OpenConsole()
    {
        openConsoleFlag = true;
    }

    public static void CloseConsole()
    {
        openConsoleFlag = false;
    }

    public static void AddMessage(string msg)
    {
        string message = Time
            .fixedTime
            .ToString("0000.00");
        consoleContent.Add(message + " > " + msg);

        // The system console is also used for logging errors, etc.
        print("CONSOLE(" + message + "): > " + msg);

        // Keeps the newest messages in view, e.g. with 30 messages startNumber becomes 8 and rows
        // 8..29 are shown.
        if (consoleContent.length - STRING_COUNT > 0)
            startNumber = Mathf.Max(0, consoleContent.length - STRING_COUNT);
        else
            startNumber = 0;
    }

    public virtual void OnGUI()
    {
        // Toggle the console on/off

        // get FPS
        openConsoleFlag = GUI.Toggle(
            new Rect(10, 3, 150, 20),
            openConsoleFlag,
            " CONSOLE (FPS: " + FPS.ToString("##0.00") + ")");

        if (!openConsoleFlag)
            return;

        for (int i = 0; i < STRING_COUNT; ++i)
        {
            if (i + startNumber >= consoleContent.length)
                break; // No more messages to show

            string str = (string)consoleContent[i + startNumber];

            // Shadow
            GUI.contentColor = new Color(0, 0, 0, 0.5f);
            GUI.Label(
                new Rect(31, STRING_HEIGHT * i + 23, STRING_WIDTH, 20),
                str);

            // Message
            GUI.contentColor = new Color(1, 1, 1, 0.5f);
            GUI.Label(
                new Rect(30, STRING_HEIGHT * i + 22, STRING_WIDTH, 20),
                str);
        }

        if (consoleContent.length > STRING_COUNT)
            startNumber = (int)GUI.VerticalScrollbar(
                new Rect(10, 25, 20, STRING_COUNT * STRING_HEIGHT),
                startNumber,
                STRING_COUNT,
                0,
                consoleContent.length);
    }

    public virtual void Start()
    {
        timeleft = updateInterval;
    }

    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds the instantaneous frame rate, scaled by timeScale, each frame; e.g. at deltaTime
        // 0.02 each frame adds 50, and after 25 frames (0.5 s) FPS = 1250 / 25 = 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (0 < timeleft)
            return;
        FPS = accum / frames;
        timeleft = updateInterval;
        accum = 0;
        frames = 0;
    }
}
