/*
 * Scales a coordinate laid out for an 800 by 480 screen to the current screen size in pixels.
 */
using UnityEngine;

public class Utils
{
    public static float getX(float valX)
    {
        float per = (valX / 800.0f) * 100.0f;
        return ((per / 100.0f) * Screen.width);
    }
    public static float getY(float valY)
    {
        float per = (valY / 480.0f) * 100.0f;
        return ((per / 100.0f) * Screen.height);
    }
}
