/// <summary>
/// Event message for GameEngine: an int Id to route by and optional untyped Args.
/// </summary>
public class IEvent
{
    public int Id { get; private set; }
    public object Args { get; private set; }

    public IEvent(int id, object args = null)
    {
        Id = id;
        Args = args;
    }
}
