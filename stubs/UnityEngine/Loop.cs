// Stand-in for the Unity engine: the player loop (frame driver, life-cycle messages, coroutines, Invoke, Destroy, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FixedStep = 0.02f;

        public static Action<string> Output = Console.WriteLine;

        internal static event Action AfterFixedUpdate;

        internal class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal double due;
        }

        internal static int assetMode;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> messages = new Dictionary<(Type, string), MethodInfo[]>();
        internal static int pendingScene = -1;
        internal static AsyncOperation pendingOp;
        internal static int pendingOpScene;
        internal static Scene activeScene;
        private static bool tapNext;
        internal static bool tapNow;

        public static void RegisterScene(int index, string name, Action build)
        {
            scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        public static void Tap()
        {
            tapNext = true;
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FixedStep - 1e-4);
            for (int i = 0; i < n; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            Time.frameCount++;
            // Each frame advances by a fixed 0.02 seconds times timeScale, not by measured real
            // time as in Unity, so deltaTime is 0.02 at scale 1 and 0 when paused.
            Time.dt = FixedStep * Time.timeScale;
            Time.now += Time.dt;
            Time.unscaled += FixedStep;
            tapNow = tapNext;
            tapNext = false;
            SwitchScene();
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (b is MonoBehaviour mb)
                    {
                        Call(mb, "Start");
                    }
                }
            }
            while (Time.timeScale > 0 && Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-7)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixed = true;
                Message("FixedUpdate");
                AfterFixedUpdate?.Invoke();
                Time.inFixed = false;
            }
            Message("Update");
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    b.EngineUpdate();
                }
            }
            Resume(Coroutine.Normal);
            RunInvokes();
            Message("LateUpdate");
            Resume(Coroutine.EndOfFrame);
            foreach (var d in doomed.ToArray())
            {
                if (d.Value <= Time.now)
                {
                    doomed.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            tapNow = false;
        }

        private static void Message(string name)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.started && b is MonoBehaviour mb && b.isActiveAndEnabled)
                {
                    Call(mb, name);
                }
            }
        }

        private static void SwitchScene()
        {
            if (pendingOp != null)
            {
                AsyncOperation op = pendingOp;
                op.progress = 0.9f;
                if (op.allowSceneActivation)
                {
                    pendingOp = null;
                    LoadScene(pendingOpScene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        private static void LoadScene(int index)
        {
            KeyValuePair<string, Action> scene;
            if (!scenes.TryGetValue(index, out scene))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.tr.parentT == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            activeScene = new Scene(scene.Key, index);
            try
            {
                scene.Value?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static bool Click(string name)
        {
            UI.Button button = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.name == name && go.IsLive)
                {
                    var b = go.GetComponent<UI.Button>();
                    if (b != null && b.interactable && b.isActiveAndEnabled)
                    {
                        button = b;
                    }
                }
            }
            if (button == null)
            {
                return false;
            }
            Press(button);
            return true;
        }

        public static void Press(UI.Button button)
        {
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static GameObject LoadView(string pathUnderAssets)
        {
            GameObject view = Assets.LoadView(Path.Combine(Assets.Root, pathUnderAssets + ".view.json"));
            if (view == null)
            {
                Debug.LogError("View not found: " + pathUnderAssets);
                return null;
            }
            GameObject copy = Object.Instantiate(view);
            copy.name = view.name;
            return copy;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.tr.parentT == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            scenes.Clear();
            pendingScene = -1;
            pendingOp = null;
            activeScene = new Scene();
            tapNext = tapNow = false;
            Time.now = Time.unscaled = Time.fixedNow = 0;
            Time.dt = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Assets.Clear();
            PlayerPrefs.Load();
        }

        internal static MethodInfo FindMessage(Type type, string name, object arg)
        {
            MethodInfo[] found;
            if (!messages.TryGetValue((type, name), out found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                messages[(type, name)] = found;
            }
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    none = none ?? m;
                }
                else if (one == null && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    one = one ?? m;
                }
            }
            return arg != null ? one ?? none : none ?? one;
        }

        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMessage(b.GetType(), name, arg);
            if (m == null)
            {
                return false;
            }
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator routine)
                {
                    StartRoutine(b, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.go.IsLive)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb)
                {
                    Call(mb, "Awake");
                }
                if (b.destroyed || !b.go.IsLive)
                {
                    return;
                }
            }
            if (b.enabledFlag && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                if (b is MonoBehaviour mb)
                {
                    Call(mb, "OnEnable");
                }
                b.EngineOnEnable();
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                if (b is MonoBehaviour mb)
                {
                    Call(mb, "OnDisable");
                }
                b.EngineOnDisable();
            }
        }

        internal static void Propagate(GameObject go, bool was)
        {
            bool now = go.IsLive;
            if (now && !was)
            {
                Activate(go);
            }
            else if (was && !now)
            {
                Deactivate(go);
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.IsLive)
                {
                    return;
                }
                if (c is Behaviour b)
                {
                    Wake(b);
                }
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                if (child.go.activeFlag && go.IsLive)
                {
                    Activate(child.go);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb)
                    {
                        StopRoutines(mb);
                    }
                }
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                if (child.go.activeFlag)
                {
                    Deactivate(child.go);
                }
            }
        }

        internal static void MakeLive(GameObject go)
        {
            go.isAsset = false;
            objects.Add(go);
            foreach (Component c in go.components)
            {
                if (c is Behaviour b)
                {
                    behaviours.Add(b);
                }
            }
            foreach (Transform child in go.tr.children)
            {
                MakeLive(child.go);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if ((object)obj != null && !obj.destroyed)
            {
                doomed.Add(new KeyValuePair<Object, double>(obj, t > 0 ? Time.now + t : double.NegativeInfinity));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.IsLive)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                if (go.tr.parentT != null)
                {
                    go.tr.parentT.children.Remove(go.tr);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                DestroyTree(child.go);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is Behaviour b)
            {
                Disable(b);
                if (b is MonoBehaviour mb)
                {
                    StopRoutines(mb);
                    invokes.RemoveAll(i => i.target == mb);
                    if (b.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
            }
            c.destroyed = true;
        }

        private static void RunInvokes()
        {
            foreach (Invocation inv in invokes.Where(i => i.due <= Time.now).OrderBy(i => i.due).ToArray())
            {
                if (invokes.Remove(inv) && !inv.target.destroyed && !Call(inv.target, inv.method))
                {
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: routine is null");
                return null;
            }
            if (!owner.go.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.owner == (object)owner)
                {
                    co.finished = true;
                    routines.Remove(co);
                }
            }
        }

        private static void Resume(int phase)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.finished || co.phase != phase)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.go.IsLive)
                {
                    co.finished = true;
                    routines.Remove(co);
                }
                else if (co.Ready())
                {
                    Advance(co);
                }
            }
        }

        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.finished)
            {
                return;
            }
            if (!more)
            {
                co.finished = true;
                routines.Remove(co);
                if (co.waiters != null)
                {
                    foreach (Coroutine w in co.waiters)
                    {
                        if (!w.finished && !w.owner.destroyed && w.owner.go.IsLive)
                        {
                            Advance(w);
                        }
                    }
                }
                return;
            }
            object wait = co.routine.Current;
            co.phase = Coroutine.Normal;
            co.yieldFrame = Time.frameCount;
            if (wait is IEnumerator nested && !(wait is CustomYieldInstruction))
            {
                wait = StartRoutine(co.owner, nested);
            }
            if (wait is Coroutine child)
            {
                if (child.finished)
                {
                    wait = null;
                }
                else
                {
                    (child.waiters = child.waiters ?? new List<Coroutine>()).Add(co);
                }
            }
            else if (wait is WaitForSeconds w)
            {
                co.resumeAt = Time.now + w.seconds;
            }
            else if (wait is WaitForEndOfFrame)
            {
                co.phase = Coroutine.EndOfFrame;
            }
            co.wait = wait;
        }
    }

    public static class Time
    {
        internal static double now;
        internal static double unscaled;
        internal static double fixedNow;
        internal static float dt;
        internal static bool inFixed;

        public static float deltaTime
        {
            get { return inFixed ? fixedDeltaTime : dt; }
        }

        /// <summary>
        /// Read-only here and tied to Host.FixedStep, whereas Unity lets scripts set
        /// fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return Host.FixedStep; }
        }

        public static float time
        {
            get { return (float)(inFixed ? fixedNow : now); }
        }

        /// <summary>
        /// Adds 0.02 seconds per Step whatever timeScale is, instead of wall-clock time as in
        /// Unity, so it moves only while Host.Step runs.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)unscaled; }
        }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal const int Normal = 0;
        internal const int EndOfFrame = 1;
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal int yieldFrame;
        internal int phase;
        internal bool finished;
        internal List<Coroutine> waiters;

        internal Coroutine()
        {
        }

        internal bool Ready()
        {
            if (phase == Normal && yieldFrame >= Time.frameCount)
            {
                return false;
            }
            if (wait is Coroutine child)
            {
                return child.finished;
            }
            if (wait is WaitForSeconds)
            {
                return Time.now >= resumeAt - 1e-6;
            }
            if (wait is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            if (wait is AsyncOperation op)
            {
                return op.isDone;
            }
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool done;

        public bool isDone
        {
            get { return done || (done = Poll()); }
            internal set { done = value; }
        }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        internal virtual bool Poll()
        {
            return false;
        }
    }
}
