using UnityEngine;

/// <summary>
/// The screen size in pixels, as the layout reads it.
/// </summary>
public static class ScreenAutoMannualLayout
{
    public static Vector2 screemSize { get { return new Vector2(Screen.width, Screen.height); } }

    public static Vector2 screemSiz_Temp { get { return screemSize; } }
}
