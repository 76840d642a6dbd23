/// <summary>
/// Resource name constant for the settings UI widget.
/// </summary>
public static class ResourceDef
{
    public const string UI_SETTING = "UI_Setting";
}
