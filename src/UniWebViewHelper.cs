/// <summary>
/// Gives screen height and width from Unity's Screen, a fixed scale of 1, and Android asset URLs
/// for paths.
/// </summary>
public class UniWebViewHelper  {
    public static int screenHeight {
        get { return UnityEngine.Screen.height; }
    }

    public static int screenWidth {
        get { return UnityEngine.Screen.width; }
    }

    public static int screenScale {
        get { return 1; }
    }

    public static string streamingAssetURLForPath(string path) {
        return "file:///android_asset/" + path;
    }
}
