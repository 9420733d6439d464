/*
 * Scales GUI layout designed for 1024x768 to the current screen. GetScaleFactor is the height
 * ratio, RectScale multiplies all four rect fields by it, and ScaleElement uses both to resize an
 * element's texture inset and re-centre its x position.
 */
using UnityEngine;

[System.Serializable]
public class Helper
{
    public static Rect RectScale(Rect rect, float value)
    {
        return new Rect(rect.x * value, rect.y * value, rect.width * value, rect.height * value);
    }

    public static float GetScaleFactor()
    {
        // The float literal forces float division: 1080 / 768f = 1.40625.
        return Screen.height / 768f;
    }

    public static void ScaleElement(GUIElementClass guiElement)
    {
        var guiTexture = guiElement.guiTexture;
        if (guiTexture)
        {
            // This scales the current inset, so calling ScaleElement twice on one element
            // compounds the factor.
            guiTexture.pixelInset = RectScale(guiTexture.pixelInset, Helper.GetScaleFactor());
            
            // 1920/6 hack
            var x = (guiElement.transform.position.x - 0.5f) * (1024 * Screen.height) / (Screen.width * 768) + 0.5f;
            Vector3 position = guiElement.transform.position;
            position.x = x;
            guiElement.transform.position = position;

        }

        var guiText = guiElement.guiText;
        if (guiText)
        {
            // 1920/6 hack
            var x = (guiElement.transform.position.x - 0.5f) * (1024 * Screen.height) / (Screen.width * 768) + 0.5f;
            Vector3 position = guiElement.transform.position;
            position.x = x;
            guiElement.transform.position = position;

            // The text scale is fixed and does not depend on the screen size.
            guiElement.transform.localScale = new Vector3(.16f, .26f, 1);
        }
    }
}
