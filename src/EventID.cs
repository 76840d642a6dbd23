/// <summary>
/// Panel ad event ids; PANEL_SHOW_AD reuses CmdEvent.MtgNativeLoaded, -58000.
/// </summary>
public static class EventID
{
    public const int PANEL_SHOW_AD = CmdEvent.MtgNativeLoaded;
    public const int PANEL_AD_AVAIBLE = -58001;
}
