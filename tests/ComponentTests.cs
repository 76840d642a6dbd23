/*
 * Drives single game components in isolation through the Host loop and checks what they do to the
 * scene. It covers the pooled UI sound player, button click sounds, motion and alignment helpers,
 * animation event hooks, a camera material effect, a video frame's copied rect, the stick preview
 * model, and the scene manager's level loading, map states and next-level choice. Each test begins
 * with Game.Reset for a bare scene or Game.Start for a launched game, then advances time with
 * Host.Step or Host.Run before asserting. Playing reads clip names straight off the sound
 * handler's AudioSources, so sound checks compare against what is audible at that moment.
 */
using System.Linq;
using System.Reflection;
using renrivel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Looks up an unlock entry by its typeId in the game config; UIModelStick.SetData takes these
    /// entries.
    /// </summary>
    private static GameConfigUnlock Item(int typeId)
    {
        return GameConfig.GetSingleton().GetStick(typeId);
    }

    private static string[] Playing()
    {
        // Names of the clips whose AudioSources on the sound handler are playing right now; a
        // finished or stopped source drops out, so the array shrinks as clips end.
        return UISoundHandler.GetSingleton().GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
    }

    private static void Send(Component target, string message)
    {
        // RequireReceiver makes Unity report an error when no component on the object has a method
        // of that name, so a missing handler does not pass silently.
        target.gameObject.SendMessage(message, SendMessageOptions.RequireReceiver);
    }

    [Fact]
    public void SoundsShareAPoolOfAudioSources()
    {
        Game.Start();
        var sounds = UISoundHandler.GetSingleton();
        // Source count before any sound plays, used at the end to check the pool grew only as far
        // as needed.
        int sources = sounds.GetComponents<AudioSource>().Length;
        Host.Run(1);
        var a = sounds.playSound("UIAudios/BtnSnd");
        var b = sounds.playSound("UIAudios/Collider");
        // Two sounds at once must land on two different sources.
        Assert.NotSame(a, b);
        Assert.Equal(new[] { "BtnSnd", "Collider" }, Playing().OrderBy(n => n));
        Host.Run(1);
        // One second later both clips have ended, which frees their sources.
        Assert.Empty(Playing());
        var c = sounds.playSound("UIAudios/Dead");
        // With both sources free, the third sound reuses one of them instead of adding a source.
        Assert.True(c == a || c == b);
        var loop = sounds.playSound("UIAudios/LevelUp", null, true);
        Host.Run(2);
        // The looped clip is still playing after two seconds, while the others have ended.
        Assert.Equal(new[] { "LevelUp" }, Playing());
        sounds.StopAllSound();
        Assert.Empty(Playing());
        sounds.playSound("UIAudios/Change");
        // At most two clips played at the same time, so the pool holds max(starting count, 2)
        // sources: a start of 0 gives 2, a start of 3 stays 3.
        Assert.Equal(System.Math.Max(sources, 2), sounds.GetComponents<AudioSource>().Length);

        // With the GameSound preference at 0, playSound returns null and leaves the Change clip
        // that is already playing alone.
        PlayerPrefs.SetInt("GameSound", 0);
        Assert.Null(sounds.playSound("UIAudios/BtnSnd"));
        Assert.Equal(new[] { "Change" }, Playing());
    }

    [Fact]
    public void ButtonsPlayTheirClickSound()
    {
        Game.Start();
        Host.Run(1);
        var root = new GameObject("SoundButtons");
        var plain = new GameObject("Btn_Plain").AddComponent<Button>();
        var special = new GameObject("Btn_Special").AddComponent<Button>();
        plain.transform.SetParent(root.transform);
        special.transform.SetParent(root.transform);
        root.AddComponent<ButtonSoundHandler>().OnClickHandleList = new[]
        {
            new MapButtonNameToSoundKey { button = plain, soundKey = "" },
            new MapButtonNameToSoundKey { button = special, soundKey = "UIAudios/LevelUp" },
        };
        // One step lets the new ButtonSoundHandler hook its buttons before any click.
        Host.Step();
        Assert.Empty(Playing());
        Assert.True(Host.Click("Btn_Plain"));
        // An empty soundKey falls back to the BtnSnd clip.
        Assert.Equal(new[] { "BtnSnd" }, Playing());
        Assert.True(Host.Click("Btn_Special"));
        // BtnSnd from the first click is still playing, so both names appear.
        Assert.Equal(new[] { "BtnSnd", "LevelUp" }, Playing().OrderBy(n => n));
    }

    [Fact]
    public void AccMovementSpeedsUpToTheTargetAndCallsBackOnce()
    {
        Game.Reset();
        var move = new GameObject("Mover").AddComponent<AccMovement>();
        move.Acceleration = 0.5f;
        move.Target = new Vector3(10, 0, 0);
        int done = 0;
        move.CompleteCallback = () => done++;
        Host.Step();
        // The expected positions fit a speed that grows by Acceleration each step: 0.5 after one
        // step, then 0.5 + 1.0 = 1.5.
        Assert.Equal(0.5f, move.transform.position.x, 3);
        Host.Step();
        Assert.Equal(1.5f, move.transform.position.x, 3);
        Host.Run(1);
        // Within a second it ends exactly on the target, and the counter shows one callback.
        Assert.Equal(move.Target, move.transform.position);
        Assert.Equal(1, done);
    }

    [Fact]
    public void AlignWithFollowsTheTargetsPreferredWidth()
    {
        Game.Reset();
        var label = new GameObject("Label").AddComponent<Text>();
        label.text = "abcd";
        label.transform.localPosition = new Vector3(100, 50, 0);
        var icon = new GameObject("Icon").AddComponent<AlignWith>();
        icon.Target = label.transform;
        icon.Offset = new Vector3(0, 10, 0);
        Host.Step();
        // The icon sits half the label's preferred width left of the label, plus Offset; with the
        // label at (100, 50), y is 50 + 10 = 60.
        Assert.Equal(new Vector3(100 - label.preferredWidth / 2, 60, 0), icon.transform.localPosition);
        label.text = "abcdefgh";
        label.transform.localPosition = new Vector3(0, 0, 0);
        Host.Step();
        // After the text and position change, one more step moves the icon again, so the alignment
        // is recomputed each frame.
        Assert.Equal(new Vector3(-label.preferredWidth / 2, 10, 0), icon.transform.localPosition);
    }

    [Fact]
    public void AnimateEventCallbacksFireOnce()
    {
        Game.Reset();
        var ae = new GameObject("Anim").AddComponent<AnimateEvent>();
        int attack = 0, dead = 0, finish = 0;
        ae.onAttack = () => attack++;
        ae.onDead = () => dead++;
        ae.onAnimateFinish = () => finish++;
        // Each hook is sent twice to show that the second call does nothing.
        Send(ae, "Attack");
        Send(ae, "Attack");
        Assert.True(ae.Attacked);
        Assert.Equal(1, attack);
        Send(ae, "Dead");
        Send(ae, "Dead");
        Assert.Equal(1, dead);
        // Dead also fires onAnimateFinish, once.
        Assert.Equal(1, finish);
        // Assigning the callback again re-arms it; of the next two AnimateFinish messages only one
        // counts, giving 2.
        ae.onAnimateFinish = () => finish++;
        Send(ae, "AnimateFinish");
        Send(ae, "AnimateFinish");
        Assert.Equal(2, finish);
    }

    [Fact]
    public void AnimatorDelayReplaysTheAnimationAfterItsDelay()
    {
        Game.Reset();
        var go = new GameObject("Btn_Shop");
        var animator = go.AddComponent<Animator>();
        // The Animator's private length and event fields are set by reflection, so the clip lasts
        // 0.5 s and ends by sending AnimateFinish.
        typeof(Animator).GetField("length", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(animator, 0.5f);
        typeof(Animator).GetField("event", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(animator, "AnimateFinish");
        var image = go.AddComponent<Image>();
        var delay = go.AddComponent<AnimatorDelay>();
        delay.DelayTime = 1;
        delay.AutoHide = true;
        // With a 0.5 s clip and DelayTime 1, the clip ends at 0.5 and AutoHide hides the image,
        // which is still hidden at 1.4. The replay starts at 1.5, so the image shows at 1.6, and
        // that run ends at 2.0, so it is hidden again at 2.1.
        Host.Run(0.6f);
        Assert.False(image.enabled);
        Host.Run(0.8f);
        Assert.False(image.enabled);
        Host.Run(0.2f);
        Assert.True(image.enabled);
        Host.Run(0.5f);
        Assert.False(image.enabled);
    }

    [Fact]
    public void MainCameraSetsItsMaterialValues()
    {
        Game.Start();
        var go = new GameObject("Cam");
        var camera = go.AddComponent<Camera>();
        var effect = go.AddComponent<MainCamera>();
        // The effect writes into a copy of the loaded material, not into the shared asset.
        effect.m = new Material(NBAssetBundleManager.GetSingleton().LoadAsset<Material>("level", "Stick"));
        effect.newColor = new Color(0.2f, 0.4f, 0.6f, 1);
        effect.distance = 12;
        // One step is enough for the effect to write its colour and distance into the material and
        // to set the camera's depth texture mode.
        Host.Step();
        Assert.Equal(effect.newColor, effect.m.GetColor("_Color"));
        Assert.Equal(12, effect.m.GetFloat("_ChangeDis"));
        Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);
    }

    [Fact]
    public void VideoFrameConfigCopiesTheRect()
    {
        Game.Reset();
        var go = new GameObject("Frame");
        // The object stays inactive while the RectTransform and VideoFrameConfig are set up, so
        // the config is read on activation from the finished rect.
        go.SetActive(false);
        var rect = go.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(200, 100);
        var frame = go.AddComponent<VideoFrameConfig>();
        frame.showPage = 3;
        go.SetActive(true);
        var config = frame.Config;
        Assert.Equal(3, config.page);
        // The position is minus half the size: 200 x 100 gives (-100, -50).
        Assert.Equal(new[] { 200f, 100f, -100f, -50f }, new[] { config.size.width, config.size.height, config.position.x, config.position.y });
    }

    [Fact]
    public void UIModelStickShowsAStickASkinAndADecoration()
    {
        Game.Start();
        // The UIModel prefab is instantiated and given a UIModelStick; SetData then rebuilds the
        // preview under its PlayerCube child.
        var model = Object.Instantiate(NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>("ui", "UIModel")).AddComponent<UIModelStick>();
        var stick = model.transform.Find("PlayerCube");
        model.SetData(Item(5));
        // For item 5 the cube is 6 long and centred at 3, with the cylinder1 end at 6, the far end
        // of the stick.
        Assert.Equal(6, stick.Find("Cube").localScale.x);
        Assert.Equal(3, stick.Find("Cube").localPosition.x);
        Assert.Equal(6, stick.Find("cylinder1").localPosition.x);
        Host.Run(0.5f);
        Vector3 right = stick.GetComponent<Rigidbody>().rotation * new Vector3(1, 0, 0);
        // After half a second of physics, the angle of the stick's rotated x axis in the
        // horizontal plane, Atan2(-z, x) in degrees, must lie between 76 and 84.
        Assert.InRange(System.Math.Atan2(-right.z, right.x) * 180 / System.Math.PI, 76, 84);

        // Item 1003 sets the camera background colour and swaps the ground tile material for the
        // one in the skin_3 bundle.
        model.SetData(Item(1003));
        Color color;
        ColorUtility.TryParseHtmlString("#C9A0DC", out color);
        Assert.Equal(color, model.GetComponentInChildren<Camera>().backgroundColor);
        Assert.Same(NBAssetBundleManager.GetSingleton().LoadAsset<Material>("skin_3", "ground_tile"), model.transform.Find("ground_tile").GetComponent<MeshRenderer>().sharedMaterial);

        model.SetData(Item(2002));
        foreach (string end in new[] { "cylinder1", "cylinder" })
        {
            // The decoration adds children named Deco_2... under both ends of the stick, on layer
            // 11.
            var deco = stick.Find(end).GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Deco_2")).ToArray();
            Assert.NotEmpty(deco);
            Assert.Equal(11, deco[0].gameObject.layer);
        }
        model.SetData(Item(2000));
        // After choosing 2000, one step is needed before no Deco_ objects remain anywhere in the
        // model.
        Host.Step();
        Assert.DoesNotContain(model.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("Deco_"));
    }

    [Fact]
    public void LoadLevelPlacesTheNextMapPastTheLastAndSkinsByLevel()
    {
        Game.Start();
        var scene = GameSceneMgr.GetSingleton();
        var info = GameUser.GetSingleton().UserInfo;
        var background = GameObject.Find("bg_01").GetComponent<SpriteRenderer>();
        // On a fresh launch the current map sits at the origin, with skin 1005 and background
        // bg_06.
        var first = scene.CrtMap;
        Assert.Equal(Vector3.zero, first.transform.position);
        Assert.Equal(1005, info.CurrentSkin);
        Assert.Equal("bg_06", background.sprite.name);

        info.Exp = 5;
        scene.LoadLevel(1);
        // Loading a level keeps the previous map as LastMap.
        Assert.Same(first, scene.LastMap);
        Rect a = first.GetComponent<GameLevel>().Rect;
        Rect b = scene.CrtMap.GetComponent<GameLevel>().Rect;
        // The new map lies along a 45 degree turn about y from the old one, offset by the sums of
        // both maps' widths and heights, times 0.707 and GameConst.LevelDisScale.
        Vector3 expected = Quaternion.Euler(0, 45, 0) * new Vector3((a.width + b.width) * 0.707f, 0, (a.height + b.height) * 0.707f) * GameConst.LevelDisScale;
        Vector3 off = expected - scene.CrtMap.transform.position;
        // A squared distance below 0.0001 means the map is within 0.01 of the expected place.
        Assert.True(off.x * off.x + off.y * off.y + off.z * off.z < 0.0001f);
        // Exp 5 gives skin 1000 and background bg_01.
        Assert.Equal(1000, info.CurrentSkin);
        Assert.Equal("bg_01", background.sprite.name);

        // The skin is picked from Exp at each load: 9 gives 1001 and 25 gives 1005.
        foreach (var (exp, skin) in new[] { (9u, 1001), (25u, 1005) })
        {
            info.Exp = exp;
            scene.LoadLevel(1);
            Assert.Equal(skin, info.CurrentSkin);
        }
        scene.UnLoadLevel();
        Host.Step();
        // A destroyed Unity object compares equal to null through the overloaded ==, which
        // Assert.Null would not use; the step lets the destroy complete.
        Assert.True(scene.LastMap == null);
    }

    [Fact]
    public void MapStatesEnableAndDisableThePlayer()
    {
        Game.Start();
        var scene = GameSceneMgr.GetSingleton();
        var player = scene.CrtMap.transform.Find("Player").GetComponent<PlayerCube>();
        // The player stays disabled until the GameStart state and is disabled again on GameIdle.
        Assert.False(player.enabled);
        scene.SetMapState(GameConst.GameState.GameStart);
        Assert.True(player.enabled);
        scene.SetMapState(GameConst.GameState.GameIdle);
        Assert.False(player.enabled);
    }

    [Fact]
    public void TheNextLevelIsDrawnByExpAndABonusLevelFromTheLaterGroup()
    {
        Game.Start();
        var scene = GameSceneMgr.GetSingleton();
        Assert.Equal(0, scene.CrtLevel);
        GameUser.GetSingleton().UserInfo.Exp = 4;
        scene.PlayCamOverlookCrtMapAnim();
        // With Exp 4 the next level is 1 or 2; the draw is random, so only the set is checked.
        Assert.Contains(scene.CrtLevel, new[] { 1, 2 });
        GameUser.GetSingleton().IsBonusScoreLevel = true;
        scene.PlayCamOverlookCrtMapAnim();
        // With the bonus flag set, the draw comes from the later group, 3 or 4.
        Assert.Contains(scene.CrtLevel, new[] { 3, 4 });
    }
}
