/*
 * Keeps the stack of loaded UI widgets, with the last list entry on top, and the canvas they are
 * created under. LoadWidget and Unload keep isShowingTop, SetVisible and OnShowingBehind in step
 * with the stack, and a message box on top stays on top when a normal widget loads. Widgets,
 * LoadWidget and Unload prune destroyed entries first, and the searches skip them.
 */
using System.Collections.Generic;
using renrivel;
using UnityEngine;

public class UISystem : MonoBehaviourSingleton<UISystem>
{
    private readonly List<IUIWidget> widgets = new List<IUIWidget>();

    public Canvas canvas { get; private set; }
    public Camera Camera { get; private set; }

    public IEnumerable<IUIWidget> Widgets
    {
        get
        {
            // Returns a pruned snapshot, so callers can load or unload widgets while iterating.
            widgets.RemoveAll(w => w == null);
            return widgets.ToArray();
        }
    }

    void Awake()
    {
        GameObject cameraObject = new GameObject("UICamera");
        cameraObject.transform.SetParent(transform, false);
        cameraObject.transform.localPosition = new Vector3(0, 0, -100);
        Camera = cameraObject.AddComponent<Camera>();
        // Half the screen height, so a 1080-pixel-high screen gives 540.
        Camera.orthographicSize = Screen.height / 2f;

        GameObject canvasObject = new GameObject("Canvas");
        canvasObject.transform.SetParent(transform, false);
        canvas = canvasObject.AddComponent<Canvas>();
        if (canvasObject.GetComponent<RectTransform>() == null)
        {
            canvasObject.AddComponent<RectTransform>();
        }
    }

    public T LoadWidget<T>(string name) where T : IUIWidget
    {
        return LoadWidget<T>(name, null);
    }

    public T LoadWidget<T>(string name, string bundle) where T : IUIWidget
    {
        // A null or empty bundle name falls back to the ui bundle.
        GameObject prefab = NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>(string.IsNullOrEmpty(bundle) ? "ui" : bundle, name);
        GameObject go = Instantiate(prefab, canvas.transform, false);
        go.name = name;
        T widget = go.GetComponent<T>();
        if (widget == null)
        {
            widget = go.AddComponent<T>();
        }
        widgets.RemoveAll(w => w == null);
        IUIWidget covered = widgets.Count > 0 ? widgets[widgets.Count - 1] : null;
        // A box on top keeps the top spot: a stack of [UI_Start, box] becomes [UI_Start, widget,
        // box] when a normal widget loads, and the box is moved last among its siblings so it
        // still draws above.
        if (covered is IUIBox && !(widget is IUIBox))
        {
            widgets.Insert(widgets.Count - 1, widget);
            covered.transform.SetAsLastSibling();
            widget.OnShowingBehind();
            // Returned without SetVisible; it becomes the top only once the box unloads.
            return widget;
        }
        widgets.Add(widget);
        if (covered != null)
        {
            covered.isShowingTop = false;
            covered.OnShowingBehind();
        }
        widget.isShowingTop = true;
        widget.SetVisible();
        return widget;
    }

    public void UnloadWidget(string name)
    {
        // Matches the widget nearest the top whose GameObject has this name, which LoadWidget set.
        IUIWidget widget = widgets.FindLast(w => w != null && w.name == name);
        if (widget != null)
        {
            Unload(widget);
        }
    }

    internal void Unload(IUIWidget widget)
    {
        widgets.RemoveAll(w => w == null);
        // Only removing the top widget promotes the next one; removing a lower widget leaves the
        // top unchanged.
        bool wasTop = widgets.Count > 0 && widgets[widgets.Count - 1] == widget;
        widgets.Remove(widget);
        widget.isShowingTop = false;
        Destroy(widget.gameObject);
        if (wasTop && widgets.Count > 0)
        {
            IUIWidget top = widgets[widgets.Count - 1];
            top.isShowingTop = true;
            top.SetVisible();
        }
    }

    public T getWidgetByClass<T>() where T : IUIWidget
    {
        // Searches from the top down and returns the nearest widget of type T, or null.
        for (int i = widgets.Count - 1; i >= 0; i--)
        {
            IUIWidget widget = widgets[i];
            if (widget != null && widget is T)
            {
                return (T)widget;
            }
        }
        return null;
    }

    public bool hasWidgetByClass<T>() where T : IUIWidget
    {
        return getWidgetByClass<T>() != null;
    }

    public void BoxYesNo(string textKey, string leftKey, string rightKey, MessageBoxCallback callback, object args)
    {
        // Loads the yes/no box, sets its message and button labels from text keys, and stores the
        // callback and args on it.
        UIYesNo box = LoadWidget<UIYesNo>(UI_YesnoBase.UI_Yesno);
        box.SetText(textKey);
        box.setBtnLabel(leftKey, rightKey);
        box.MsgCallback = callback;
        box.Args = args;
    }
}
