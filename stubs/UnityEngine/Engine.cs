// The frame loop of the Unity stand-in: what the Unity player does around the scripts. It sends the
// messages Unity sends by name (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy),
// resumes coroutines, destroys objects at the end of a frame and loads the scenes the start
// registers. Tests and the start (player/) drive it with Step or Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static int building;
        private static bool inFrame;
        private static string pendingScene;
        private static int pass;

        /// <summary>The name of the scene loaded last.</summary>
        public static string LoadedScene { get; private set; }

        /// <summary>The step of one frame, in seconds, used by Run.</summary>
        public static float FrameStep = 1f / 30f;

        #region Frame loop

        /// <summary>Runs frames of FrameStep until that much real time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4));
            for (int i = 0; i < frames; i++) Step(FrameStep);
        }

        /// <summary>
        /// Runs frames until the condition holds, at most for the given game time; returns the
        /// condition. Before each frame it waits, in real time, for the requests in flight.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float elapsed = 0f; !condition(); elapsed += FrameStep)
            {
                if (elapsed >= maxSeconds) return false;
                var waited = System.Diagnostics.Stopwatch.StartNew();
                while (WWW.InFlight > 0 && waited.Elapsed.TotalSeconds < 30) System.Threading.Thread.Sleep(1);
                Step(FrameStep);
            }
            return true;
        }

        /// <summary>Runs one frame whose real duration is deltaTime.</summary>
        public static void Step(float deltaTime)
        {
            inFrame = true;
            Input.BeginFrame();
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            try
            {
                foreach (var behaviour in LiveBehaviours())
                {
                    if (started.Contains(behaviour) || !awoken.Contains(behaviour)) continue;
                    started.Add(behaviour);
                    SendMessageTo(behaviour, "Start");
                }
                // Unity sends FixedUpdate on its own fixed timestep, zero or several times a
                // frame; this loop sends no FixedUpdate message at all and resumes the coroutines
                // waiting on WaitForFixedUpdate once at the start of each frame, before Update.
                ResumeCoroutines(each => each.waitingFor is WaitForFixedUpdate);
                foreach (var behaviour in LiveBehaviours().Where(started.Contains)) SendMessageTo(behaviour, "Update");
                ResumeCoroutines(IsReadyInUpdate);
                foreach (var behaviour in LiveBehaviours().Where(started.Contains)) SendMessageTo(behaviour, "LateUpdate");
                ResumeCoroutines(each => each.waitingFor is WaitForEndOfFrame);
                FlushDestroyQueue();
            }
            finally
            {
                Input.EndFrame();
                inFrame = false;
            }
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        private static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (var gameObject in GameObject.All())
            {
                if (!gameObject.activeInHierarchy) continue;
                foreach (var component in gameObject.components.ToList())
                {
                    var behaviour = component as MonoBehaviour;
                    if (behaviour != null && !behaviour.destroyed && behaviour.enabledValue && behaviour.gameObject.activeInHierarchy) yield return behaviour;
                }
            }
        }

        /// <summary>Destroys every object, stops every coroutine and resets time: a fresh player.</summary>
        public static void Reset()
        {
            foreach (var gameObject in GameObject.All())
            {
                gameObject.destroyed = true;
                foreach (var component in gameObject.components) component.destroyed = true;
                GameObject.Forget(gameObject);
            }
            coroutines.Clear();
            destroyQueue.Clear();
            awoken.Clear();
            started.Clear();
            pendingScene = null;
            LoadedScene = null;
            Input.Reset();
            Application.logCallback = null;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
        }

        #endregion

        #region Building and scenes

        /// <summary>
        /// Runs a builder the way Unity loads a scene: the objects it creates get their fields set
        /// first, and only then receive Awake and OnEnable.
        /// </summary>
        public static void Build(Action builder)
        {
            var before = new HashSet<GameObject>(GameObject.All());
            building++;
            try
            {
                builder();
            }
            finally
            {
                building--;
            }
            if (building > 0) return;
            foreach (var gameObject in GameObject.All().Where(each => !before.Contains(each) && each.transform.parent == null))
            {
                if (gameObject.activeInHierarchy) Propagate(gameObject, true);
            }
        }

        public static void RegisterScene(string name, Action builder)
        {
            scenes.RemoveAll(each => each.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, builder));
        }

        public static int SceneCount { get { return scenes.Count; } }

        public static bool HasScene(string name)
        {
            return scenes.Any(each => each.Key == name);
        }

        /// <summary>Loads a registered scene: at the end of the frame when called inside one, else at once.</summary>
        public static void LoadScene(string name)
        {
            // A name that is not registered throws here, and an index out of range throws from the
            // list in the overload below; Unity's player logs an error instead and loads nothing.
            if (!HasScene(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            if (inFrame) pendingScene = name;
            else LoadSceneNow(name);
        }

        public static void LoadScene(int index)
        {
            LoadScene(scenes[index].Key);
        }

        private static void LoadSceneNow(string name)
        {
            foreach (var gameObject in GameObject.All().Where(each => each.transform.parent == null && !each.keepOnLoad))
            {
                DestroyNow(gameObject);
            }
            LoadedScene = name;
            Build(scenes.First(each => each.Key == name).Value);
        }

        #endregion

        #region Lifecycle messages

        internal static void ComponentAdded(Component component)
        {
            if (building > 0 || !component.gameObject.activeInHierarchy) return;
            Wake(component);
        }

        private static void Wake(Component component)
        {
            if (component.destroyed) return;
            if (!awoken.Contains(component))
            {
                awoken.Add(component);
                SendMessageTo(component, "Awake");
            }
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabledValue && !component.destroyed && component.gameObject.activeInHierarchy) SendMessageTo(component, "OnEnable");
        }

        internal static void Activate(GameObject gameObject, bool value)
        {
            if (gameObject.destroyed || gameObject.activeSelfValue == value) return;
            bool wasActive = gameObject.activeInHierarchy;
            gameObject.activeSelfValue = value;
            if (building == 0 && wasActive != gameObject.activeInHierarchy) Propagate(gameObject, !wasActive);
        }

        internal static void Reparent(GameObject gameObject, Transform parent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            gameObject.transform.SetParentSilently(parent);
            if (building == 0 && wasActive != gameObject.activeInHierarchy) Propagate(gameObject, !wasActive);
        }

        /// <summary>Wakes or puts to sleep an object whose activeInHierarchy changed, and its children that are active themselves.</summary>
        private static void Propagate(GameObject gameObject, bool active)
        {
            if (gameObject.destroyed) return;
            foreach (var component in gameObject.components.ToList())
            {
                if (active) Wake(component);
                else Sleep(component);
            }
            foreach (var child in gameObject.transform.children.ToList())
            {
                if (child.gameObject.activeSelfValue) Propagate(child.gameObject, active);
            }
        }

        private static void Sleep(Component component)
        {
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabledValue && awoken.Contains(component)) SendMessageTo(component, "OnDisable");
            StopCoroutines(each => each.owner == component);
        }

        internal static void Enable(Behaviour behaviour, bool value)
        {
            if (behaviour.enabledValue == value) return;
            behaviour.enabledValue = value;
            if (building > 0 || behaviour.owner == null || !behaviour.gameObject.activeInHierarchy) return;
            if (!awoken.Contains(behaviour)) Wake(behaviour);
            else SendMessageTo(behaviour, value ? "OnEnable" : "OnDisable");
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
            if (!inFrame && building == 0) FlushDestroyQueue();
        }

        private static void FlushDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (var child in gameObject.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = gameObject.activeInHierarchy;
                foreach (var component in gameObject.components.ToList()) DestroyComponent(component, active);
                gameObject.transform.SetParentSilently(null);
                gameObject.destroyed = true;
                GameObject.Forget(gameObject);
                return;
            }
            var single = obj as Component;
            if (single == null || single is Transform)
            {
                obj.destroyed = true;
                return;
            }
            DestroyComponent(single, single.gameObject.activeInHierarchy);
            single.gameObject.components.Remove(single);
        }

        private static void DestroyComponent(Component component, bool active)
        {
            if (active) Sleep(component);
            else StopCoroutines(each => each.owner == component);
            if (awoken.Contains(component)) SendMessageTo(component, "OnDestroy");
            component.destroyed = true;
            awoken.Remove(component);
            started.Remove(component);
        }

        private static void SendMessageTo(Component component, string methodName)
        {
            try
            {
                var result = Invoke(component, methodName, null);
                var routine = result as IEnumerator;
                var behaviour = component as MonoBehaviour;
                if (routine != null && behaviour != null && behaviour.gameObject.activeInHierarchy) StartCoroutine(behaviour, routine, null);
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>Calls a method by name, as Unity's messages do; private methods count. Returns its result.</summary>
        internal static object Invoke(object target, string methodName, object argument)
        {
            var method = FindMethod(target.GetType(), methodName, argument != null);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException exception)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName, bool withArgument)
        {
            string key = type.AssemblyQualifiedName + ":" + methodName + ":" + withArgument;
            MethodInfo method;
            if (methods.TryGetValue(key, out method)) return method;
            for (var each = type; each != null && method == null; each = each.BaseType)
            {
                var candidates = each.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).Where(m => m.Name == methodName && !m.IsGenericMethod).ToList();
                method = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0))
                    ?? candidates.FirstOrDefault(m => m.GetParameters().Length <= 1);
            }
            methods[key] = method;
            return method;
        }

        private static void LogException(Exception exception)
        {
            Debug.Write(exception.ToString(), LogType.Exception);
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var coroutine in coroutines.Where(which).ToList())
            {
                coroutine.finished = true;
                coroutines.Remove(coroutine);
            }
        }

        private static bool IsReadyInUpdate(Coroutine coroutine)
        {
            var waitingFor = coroutine.waitingFor;
            if (waitingFor is WaitForFixedUpdate || waitingFor is WaitForEndOfFrame) return false;
            if (coroutine.yieldFrame >= Time.frameCount) return false;
            if (waitingFor is WaitForSeconds) return Time.time >= coroutine.resumeAt;
            if (waitingFor is Coroutine) return ((Coroutine)waitingFor).finished;
            if (waitingFor is WWW) return ((WWW)waitingFor).isDone;
            return true;
        }

        /// <summary>Resumes the ready coroutines once each; those that yielded during this pass wait for the next.</summary>
        private static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            pass++;
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.finished || coroutine.yieldPass == pass || !ready(coroutine)) continue;
                Advance(coroutine);
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.finished)
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    Finish(coroutine);
                    return;
                }
                var top = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    LogException(exception);
                    Finish(coroutine);
                    return;
                }
                if (!moved)
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0) Finish(coroutine);
                    continue;
                }
                var yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    coroutine.stack.Push((IEnumerator)yielded);
                    continue;
                }
                coroutine.waitingFor = yielded;
                coroutine.yieldFrame = Time.frameCount;
                coroutine.yieldPass = pass;
                if (yielded is WaitForSeconds) coroutine.resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
                return;
            }
        }

        /// <summary>Ends a coroutine; those waiting for it go on at once, as in Unity.</summary>
        private static void Finish(Coroutine coroutine)
        {
            coroutine.finished = true;
            coroutines.Remove(coroutine);
            foreach (var waiting in coroutines.Where(each => each.waitingFor == coroutine).ToList())
            {
                if (!waiting.finished) Advance(waiting);
            }
        }

        #endregion
    }
}
