/// <summary>
/// Web view option sets: orientation, and a transition edge of None or one side.
/// </summary>
public enum UniWebViewOrientation
{
    Portrait,
    LandScape
}

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right,
}
