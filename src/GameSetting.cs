public enum PlatformVersion
{
    Normal,
    ChineseAudit,
}

public class GameSetting
{
    /// <summary>The build's platform. Ordinary builds unless a ChineseAudit build sets it.</summary>
    public static PlatformVersion AppPlatform = PlatformVersion.Normal;
}
