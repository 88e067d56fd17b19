/*
 * Places this GUITexture button at Start and hides it when DATA.optControlType is 1, though its
 * position is still set. In layout 1 it is the rightmost button, and in the other layout it sits
 * to the right of GUIleft.
 */
using UnityEngine;

[System.Serializable]
public class GUIright : MonoBehaviour
{
    public virtual void Start()
    {
        if (DATA.optControlType == 1)
        {
            guiTexture.enabled = false;
        }
        if (DATA.optSteerPos == 1)
            if (Screen.width > 500)
            {
                guiTexture.pixelInset = new Rect(0, 0, Screen.width / 8, Screen.width / 8);
                // Right-aligned with a width/80 margin. For width 800: 800 - 10 - 100 = 690, so
                // the button ends at 790.
                int xx = (Screen.width - (Screen.width / 80)) - (Screen.width / 8);
                Rect insetX = guiTexture.pixelInset;
                insetX.x = xx;
                guiTexture.pixelInset = insetX;
                int yy = Screen.width / 80;
                Rect insetY = guiTexture.pixelInset;
                insetY.y = yy;
                guiTexture.pixelInset = insetY;
            }
            else
            {
                // Narrow screens use a fixed 110 from the right edge, and GUIleft uses 220.
                int xx = Screen.width - 110;
                Rect insetX = guiTexture.pixelInset;
                insetX.x = xx;
                guiTexture.pixelInset = insetX;
                int yy = 10;
                Rect insetY = guiTexture.pixelInset;
                insetY.y = yy;
                guiTexture.pixelInset = insetY;
            }
        else
            if (Screen.width > 500)
        {
            guiTexture.pixelInset = new Rect(0, 0, Screen.width / 8, Screen.width / 8);
            // Offset by one button width from GUIleft. For width 800: -400 + 100 + 10 = -290.
            int xx = ((-Screen.width / 2) + (Screen.width / 8)) + 10;
            Rect insetX = guiTexture.pixelInset;
            insetX.x = xx;
            guiTexture.pixelInset = insetX;
            int yy = (-Screen.height / 2) + 10;
            Rect insetY = guiTexture.pixelInset;
            insetY.y = yy;
            guiTexture.pixelInset = insetY;
        }
        else
        {
            // Narrow-screen version: 110 from the half-width line, which is 100 more than
            // GUIleft's +10.
            int xx = (-Screen.width / 2) + 110;
            Rect insetX = guiTexture.pixelInset;
            insetX.x = xx;
            guiTexture.pixelInset = insetX;
            int yy = (-Screen.height / 2) + 10;
            Rect insetY = guiTexture.pixelInset;
            insetY.y = yy;
            guiTexture.pixelInset = insetY;
        }
    }
}
