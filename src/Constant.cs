/// <summary>
/// Numbers shared by the managers: languages as SystemManager and TitleScript number them, the
/// last creature, the magical-time kinds in the order ItemManager sets them, and spans in seconds.
/// </summary>
public static class Constant
{
    public enum Language { ja = 1, en = 2, tw = 3, cn = 4 }

    public enum POCKLE { ICA = 36 }

    public enum MagicalTime { extreme_night = 1, extreme_daytime = 2, extreme_small = 3, small = 4, big = 5 }

    public const int SECOND_01_MINUTE = 60;
    public const int SECOND_5_MINUTE = 5 * 60;
    public const int SECOND_10_MINUTE = 10 * 60;
    public const int SECOND_1_HOUR = 60 * 60;
    public const int SECOND_12_HOUR = 12 * 60 * 60;
    public const int SECOND_1_DAY = 24 * 60 * 60;
    public const int SECOND_10_DAY = 10 * 24 * 60 * 60;
}
