/*
 * A text label made by instantiating the text prefab held by the BattleSheep GUI object. The
 * prefab must carry both a GUIText and a GUILabelClass, because Create reads both from it. The
 * label's text is centred on the given position, with the given font and an optional material.
 * SetText later changes the text.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUIElement))]
public class GUILabelClass : GUIElementClass
{
    private bool clickFlag;
    private bool clickChecked;
    private int lastFingerId = -1;
    private bool resetFingerIdFlag;

    private static string namePrefix = "guil_";

    public static GUILabelClass Create(Vector2 position, string label, MENU_ITEM menuItem, Font font)
    {
        // The font material is left null in this overload.
        return Create(position, label, menuItem, font, null);
    }

    public static GUILabelClass Create(Vector2 position, string label, MENU_ITEM menuItem, Font font,
        Material fontMaterial)
    {
        GameObject guiObj;
        GUIText guiText;
        GUILabelClass guiLabel;

        // Reads textPrefab from BattleSheepGUIClass, so that object must exist before any label is
        // made.
        guiObj = (GameObject) Instantiate(BattleSheepGUIClass.BattleSheepGUIObject().textPrefab);
        guiText = (GUIText) guiObj.GetComponent(typeof(GUIText));
        guiText.text = label;
        guiText.anchor = TextAnchor.MiddleCenter;
        guiText.font = font;
        guiText.material = fontMaterial;
        guiObj.transform.position = position;

        guiLabel = (GUILabelClass) guiObj.GetComponent(typeof(GUILabelClass));
        guiLabel.menuItem = menuItem;

        return guiLabel;
    }

    public override void SetText(string text)
    {
        guiText.text = text;
    }
}
