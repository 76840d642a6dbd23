/*
 * Simple text popup widget: it registers its Text child, drops the full-screen background on
 * start, and unloads itself by its object name when dismissed.
 */
using UnityEngine.EventSystems;
public class UIPopup : IUIWidget
{
    public void Start()
    {
        RemoveFullScreenBg(false);
    }

    public const string US_TEXT = "Text";

    void Awake()
    {
        Install(US_TEXT);
    }

    public void SetText(string text)
    {
        SetText(US_TEXT, text);
    }

    public void dismissPopup()
    {
        // Unloads by this GameObject's name, so the widget must be registered under that name.
        MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget(this.name);
    }
}
