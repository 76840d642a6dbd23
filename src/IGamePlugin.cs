/// <summary>
/// Plugin contract; GameEngine.InstallPlugin calls Install and then Startup.
/// </summary>
public abstract class IGamePlugin
{
    public abstract void Install();
    public abstract void Uninstall();
    public abstract void Startup();
    public abstract void Shutdown();
}
