/*
 * Shared static UI colors, each channel given as a 0–255 value over 255 to reach Unity's 0–1
 * range; the fields are writable, so changing one affects every user.
 */
using UnityEngine;

public class ColorDefine
{

    public static Color backColor = new Color (0f / 255f, 0f / 255f, 0f / 255f, 0.3f);

    public static Color TransparentWhiteColor = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0.3f);

    public static Color TransparentWhiteColor2 = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0.8f);

    public static Color blueColor = new Color(97f / 255f, 195f / 255f, 234f / 255f, 1f);
    public static Color warningredColor = new Color(252 / 255f, 50 / 255f, 62 / 255f, 1);
}
