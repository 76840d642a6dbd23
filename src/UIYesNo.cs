/*
 * Two-button confirmation box: the left button reports false and the right button reports true to
 * MsgCallback along with Args, then the box unloads itself by name.
 */
using UnityEngine;

public class UIYesNo : IUIBox
{

    // Use this for initialization
    void Start()
    {
        RegisterClickEvent(this.Btn_OFF, OnLeftBtnClicked);
        RegisterClickEvent(this.Btn_On, OnRightBtnClicked);
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// A null label leaves that button's text unchanged.
    /// </summary>
    public void setBtnLabel(string leftLabel = null, string rightLabel = null)
    {
        if (leftLabel != null)
            this.SetText(this.Btn_OFF, leftLabel);
        if (rightLabel != null)
            this.SetText(this.Btn_On, rightLabel);
    }

    public override void SetText(string text)
    {
        this.SetText(this.Txt_content, text);
    }

    public void OnLeftBtnClicked(GameObject go, UnityEngine.EventSystems.BaseEventData eventData)
    {
        if (this.MsgCallback != null)
        {
            // The callback runs before the unload, so it can still use this widget.
            this.MsgCallback(false, this.Args);
        }

        MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget(this.name);
    }

    public void OnRightBtnClicked(GameObject go, UnityEngine.EventSystems.BaseEventData eventData)
    {
        if (this.MsgCallback != null)
        {
            this.MsgCallback(true, this.Args);
        }

        MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget(this.name);
    }
}
