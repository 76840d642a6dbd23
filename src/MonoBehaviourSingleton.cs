/*
 * Finds or creates the single instance of a component type. It first looks for a scene object
 * named after T that has a T component, and otherwise makes a new persistent object named T; the
 * result is cached per T.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T GetSingleton()
    {
        if (instance == null)
        {
            GameObject go = GameObject.Find(typeof(T).Name);
            instance = go != null ? go.GetComponent<T>() : null;
        }
        if (instance == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            // The object survives scene loads, and T's Awake runs inside AddComponent.
            DontDestroyOnLoad(go);
            instance = go.AddComponent<T>();
        }
        return instance;
    }
}
