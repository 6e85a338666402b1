/*
 * Draws a filled rectangle with a one-pixel outline in immediate-mode GUI by tinting a temporary
 * 1x1 texture and stretching it over each strip.
 */
using UnityEngine;

namespace CreativeSpore.RpgMapEditor 
{
    public class UtilsGuiDrawing
    {
        public static void DrawRectWithOutline(Rect rect, Color color, Color colorOutline)
        {
            Texture2D texture = new Texture2D(1,1);
            texture.SetPixel(0,0,colorOutline);
            texture.Apply();
            
            Rect rectIn = new Rect(rect.x, rect.y, rect.width, 1);
            GUI.DrawTexture(rectIn, texture);
            rectIn.y = rect.y + rect.height - 1;
            GUI.DrawTexture(rectIn, texture);
            // Side strips start one pixel lower and are two pixels shorter, so they skip the
            // corners the top and bottom strips already cover.
            rectIn = new Rect(rect.x, rect.y+1, 1, rect.height - 2);
            GUI.DrawTexture(rectIn, texture);
            rectIn.x = rect.x + rect.width - 1;
            GUI.DrawTexture(rectIn, texture);

            // The fill shrinks by one pixel per side to sit inside the outline.
            rect.x++; rect.y++; rect.width -= 2; rect.height -= 2;
            texture.SetPixel(0, 0, color);
            texture.Apply();
            GUI.DrawTexture(rect, texture);
            // A new texture is made on each call, so it is destroyed before returning.
            Object.DestroyImmediate(texture);
        }
    }

}
