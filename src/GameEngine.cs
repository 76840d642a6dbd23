/*
 * Process-wide event bus: callbacks are kept per int id, and SendEvent calls each callback
 * registered for an event's Id in subscription order. InstallPlugin runs a plugin's Install and
 * then its Startup.
 */
using System.Collections.Generic;

public class GameEngine : ScriptableSingleton<GameEngine>
{
    private readonly Dictionary<int, List<EventCallback>> subscribers = new Dictionary<int, List<EventCallback>>();

    public void Subscribe(int id, EventCallback callback)
    {
        List<EventCallback> list;
        if (!subscribers.TryGetValue(id, out list))
        {
            list = new List<EventCallback>();
            subscribers.Add(id, list);
        }
        // Duplicates are allowed, so a callback added twice runs twice per event.
        list.Add(callback);
    }

    public void Unsubscribe(int id, EventCallback callback)
    {
        List<EventCallback> list;
        if (subscribers.TryGetValue(id, out list))
        {
            // Removes only one occurrence.
            list.Remove(callback);
        }
    }

    public void SendEvent(IEvent evt)
    {
        List<EventCallback> list;
        if (!subscribers.TryGetValue(evt.Id, out list))
        {
            return;
        }
        // Iterates a copy so callbacks can subscribe or unsubscribe during dispatch; their return
        // values are ignored.
        foreach (EventCallback callback in list.ToArray())
        {
            callback(evt);
        }
    }

    public void InstallPlugin(IGamePlugin plugin)
    {
        plugin.Install();
        plugin.Startup();
    }
}
