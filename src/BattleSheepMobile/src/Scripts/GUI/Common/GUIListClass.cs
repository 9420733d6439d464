/*
 * Draws a fixed array of text labels, one row of itemHeight each, inside an immediate-mode scroll
 * view. scrollPosition is written back each frame, so the user's scroll offset carries over to the
 * next frame.
 */
using UnityEngine;

[System.Serializable]
public class GUIListClass : GUIElementClass
{
    public Rect scrollRect;
    public string[] labels;
    public Vector2 scrollPosition = Vector2.zero;
    public float itemHeight;
    public int itemLines;

    private int _lastFingerId = -1;
    private float _scrollPositionY = 0;
    private float _assignedSpeed = 0;
    private float speedY = 0;
    private int _lastSpeedDir = 0;

    public override void OnGUI()
    {
        GUI.skin.font = guiText.font;
        // Content is 20 px narrower than scrollRect and itemHeight * labels.Length tall, e.g. 10
        // labels of 30 px give 300 px, so the view only scrolls when that exceeds
        // scrollRect.height.
        scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, new Rect(0, 0, scrollRect.width - 20, itemHeight * labels.Length));
        for (int i = 0; i < labels.Length; ++i)
            GUI.Label(new Rect(0, itemHeight * (i + 0.09f), scrollRect.width, itemHeight), labels[i]);
        GUI.EndScrollView();
    }

    public override void Update()
    {
    }

    public override void LateUpdate()
    {
    }
}
