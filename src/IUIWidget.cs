/*
 * Base class for UI widgets. Install caches named descendants in Child, and the helpers below act
 * on those names, doing nothing when a name was not found or its object was destroyed. SetText
 * stores the key and replacements for each name, so RefreshText can fetch every text from Lang
 * again. SubscribeEvent records each GameEngine subscription so OnDestroy can remove them all, and
 * UISystem keeps isShowingTop current through SetVisible and OnShowingBehind as widgets stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IUIWidget : MonoBehaviour
{
    public Dictionary<string, GameObject> Child = new Dictionary<string, GameObject>();
    public bool isShowingTop { get; set; }

    private readonly List<KeyValuePair<int, EventCallback>> events = new List<KeyValuePair<int, EventCallback>>();
    private readonly Dictionary<string, KeyValuePair<string, string[]>> texts = new Dictionary<string, KeyValuePair<string, string[]>>();

    public void Install(params string[] names)
    {
        foreach (string name in names)
        {
            GameObject found;
            // Names already cached with a live object are kept; unresolved names stay absent, so a
            // later Install can retry them.
            if (Child.TryGetValue(name, out found) && found != null)
            {
                continue;
            }
            Transform child = FindDeep(transform, name);
            if (child != null)
            {
                Child[name] = child.gameObject;
            }
        }
    }

    /// <summary>
    /// Depth-first pre-order search that includes the start node, so with duplicate names the
    /// widget itself or the earliest branch wins.
    /// </summary>
    private static Transform FindDeep(Transform parent, string name)
    {
        if (parent.name == name)
        {
            return parent;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform found = FindDeep(parent.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private GameObject Get(string name)
    {
        GameObject go;
        // Unity's null check treats destroyed objects as missing.
        return Child.TryGetValue(name, out go) && go != null ? go : null;
    }

    public void Show(string name, bool visible)
    {
        GameObject go = Get(name);
        if (go != null)
        {
            go.SetActive(visible);
        }
    }

    public bool GetVisible(string name)
    {
        GameObject go = Get(name);
        // activeSelf ignores parents, so this is true even when an ancestor is inactive.
        return go != null && go.activeSelf;
    }

    public void SetText(string name, string key, params string[] replaces)
    {
        GameObject go = Get(name);
        if (go == null)
        {
            return;
        }
        Text text = go.GetComponent<Text>();
        if (text == null)
        {
            // Falls back to the first Text among the children, inactive ones included.
            text = go.GetComponentInChildren<Text>(true);
        }
        if (text != null)
        {
            text.text = MonoBehaviourSingleton<Lang>.GetSingleton().GetText(key, replaces);
            // Recorded only when a Text was found.
            texts[name] = new KeyValuePair<string, string[]>(key, replaces);
        }
    }

    public void RefreshText()
    {
        // Loops over a copy because SetText writes back into texts.
        foreach (KeyValuePair<string, KeyValuePair<string, string[]>> pair in new List<KeyValuePair<string, KeyValuePair<string, string[]>>>(texts))
        {
            SetText(pair.Key, pair.Value.Key, pair.Value.Value);
        }
    }

    private static Button GetButton(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        // Adds a Button when none exists, so any cached child can be made clickable.
        return button != null ? button : go.AddComponent<Button>();
    }

    public void AddButtonOnClick(string name, UnityAction action)
    {
        GameObject go = Get(name);
        if (go != null)
        {
            AddButtonOnClick(GetButton(go), action);
        }
    }

    public void AddButtonOnClick(Button button, UnityAction action)
    {
        button.onClick.AddListener(action);
    }

    public void RegisterClickEvent(string name, Action<GameObject, BaseEventData> callback)
    {
        GameObject go = Get(name);
        if (go != null)
        {
            // Each click builds a fresh BaseEventData for the current EventSystem.
            GetButton(go).onClick.AddListener(() => callback(go, new BaseEventData(EventSystem.current)));
        }
    }

    public void SubscribeEvent(int id, EventCallback callback)
    {
        ScriptableSingleton<GameEngine>.GetSingleton().Subscribe(id, callback);
        events.Add(new KeyValuePair<int, EventCallback>(id, callback));
    }

    /// <summary>
    /// Overrides need to call this base method, or their subscriptions stay on GameEngine.
    /// </summary>
    protected virtual void OnDestroy()
    {
        foreach (KeyValuePair<int, EventCallback> pair in events)
        {
            ScriptableSingleton<GameEngine>.GetSingleton().Unsubscribe(pair.Key, pair.Value);
        }
        events.Clear();
    }

    public void CloseSelf()
    {
        MonoBehaviourSingleton<UISystem>.GetSingleton().Unload(this);
    }

    public void RemoveFullScreenBg(bool visible)
    {
        Image background = GetComponent<Image>();
        if (background != null)
        {
            // Passing true shows the widget's own Image and false hides it.
            background.enabled = visible;
        }
    }

    public virtual void SetVisible()
    {
        isShowingTop = true;
    }

    public virtual void OnShowingBehind()
    {
        isShowingTop = false;
    }
}
