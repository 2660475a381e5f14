using UnityEngine;

/// <summary>
/// Colour helpers.
/// </summary>
public static class Colors
{
    /// <summary>
    /// The colour with its alpha set to alpha255 out of 255.
    /// </summary>
    public static Color Alpha(Color color, int alpha255)
    {
        return new Color(color.r, color.g, color.b, alpha255 / 255f);
    }
}
