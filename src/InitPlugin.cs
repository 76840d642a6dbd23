/*
 * Install brings up the game's services in order: asset bundles, language and config, then user
 * data, the SDK manager, sound, Facebook and the A/B-test manager; the other plugin hooks do
 * nothing.
 */
using UnityEngine;
using renrivel;
using Google.Protobuf;

public class InitPlugin : IGamePlugin
{
    public InitPlugin()
    {
    }

    void Start()
    {
    }

    public override void Install()
    {
        NBAssetBundleManager.GetSingleton().PreprocessData("");
        MonoBehaviourSingleton<Lang>.GetSingleton().Init();
        MonoBehaviourSingleton<GameConfig>.GetSingleton().Init();
        Input.multiTouchEnabled = false;
        if (Debug.isDebugBuild)
        {
            // Getting the singleton creates the Debugger, whose tuning values PlayerCube reads
            // only in debug builds.
            MonoBehaviourSingleton<Debugger>.GetSingleton();
        }
        MonoBehaviourSingleton<GameUser>.GetSingleton().Init();
        MonoBehaviourSingleton<UPSDKMgr>.GetSingleton().Init();
        MonoBehaviourSingleton<UISoundHandler>.GetSingleton();
        Facebook.Unity.FB.Init();
        MonoBehaviourSingleton<FireBaseMgr>.GetSingleton().Init();
    }

    public override void Uninstall()
    {

    }

    public override void Startup()
    {

    }

    public override void Shutdown()
    {
    }
}
