using UnityEngine;

public static class TextureExtensions
{
    /// <summary>
    /// True for the 8×8 error texture a failed image download gives in place of the image.
    /// </summary>
    public static bool isBogus(this Texture tex)
    {
        return tex == null || (tex.width == 8 && tex.height == 8);
    }
}
