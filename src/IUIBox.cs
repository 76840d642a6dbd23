/// <summary>
/// Message-box widget base: Awake caches the content text and the two buttons by the names held in
/// these fields, and SetText(text) fills the content label through Lang.
/// </summary>
public class IUIBox : IUIWidget
{
    public string Txt_content = "Txt_content";
    public string Btn_OFF = "Btn_OFF";
    public string Btn_On = "Btn_On";
    public MessageBoxCallback MsgCallback;
    public object Args;

    protected virtual void Awake()
    {
        Install(Txt_content, Btn_OFF, Btn_On);
    }

    public virtual void SetText(string text)
    {
        SetText(Txt_content, text);
    }
}
