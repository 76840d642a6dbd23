/// <summary>
/// Lazy per-type singleton: builds one T with new() on the first GetSingleton call and then reuses
/// it.
/// </summary>
public class ScriptableSingleton<T> where T : class, new()
{
    private static T instance;

    public static T GetSingleton()
    {
        if (instance == null)
        {
            instance = new T();
        }
        return instance;
    }
}
