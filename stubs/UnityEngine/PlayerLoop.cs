// Stand-in for Unity's player: the scene table the host hands in, scene loading and one frame of the player loop.
using System;
using System.Collections.Generic;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Plugins")]

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private class InvokeEntry
        {
            public MonoBehaviour target;
            public string methodName;
            public float time;
            public float repeatRate;
        }

        private class DestroyEntry
        {
            public Object target;
            public float time;
        }

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<DestroyEntry> destroys = new List<DestroyEntry>();
        private static readonly List<Action> posted = new List<Action>();
        private static string pendingScene;
        private static AsyncOperation pendingOperation;
        private static bool initMethodsRun;

        // the host's scene table: for each scene name its roots, each a root script's type or the Resources path of a prefab placed in the scene
        public static Dictionary<string, object[]> scenes = new Dictionary<string, object[]>();

        // the exceptions the game's code threw while the loop ran it (Unity logs them and goes on)
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static bool quitRequested { get; internal set; }

        // Builds the first scene and runs the start-up hooks, as Unity does when the player starts.
        public static void Start(string firstScene)
        {
            LoadScene(firstScene, true);
        }

        // Forgets every object, timer and setting of the last run, so a test starts from nothing.
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            posted.Clear();
            exceptions.Clear();
            pendingScene = null;
            pendingOperation = null;
            initMethodsRun = false;
            quitRequested = false;
            Application.loadedLevelName = string.Empty;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }

        public static void Frame()
        {
            WWW.WaitPending();
            Time.NextFrame();
            RunPosted();
            RunStarts();
            foreach (MonoBehaviour mb in Running())
            {
                // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero
                // or more times per frame as fixed timesteps fall due.
                if (mb.started)
                {
                    Messages.Call(mb, "FixedUpdate");
                }
            }
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started)
                {
                    Messages.Call(mb, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready(false) && c.owner.gameObject != null)
                {
                    c.Step();
                }
            }
            RunInvokes();
            Animator.UpdateAll();
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started)
                {
                    Messages.Call(mb, "LateUpdate");
                }
            }
            RunDestroys();
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready(true))
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.finished);
            RunDestroys();
            Input.EndFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                AsyncOperation op = pendingOperation;
                pendingScene = null;
                pendingOperation = null;
                LoadScene(scene, false);
                if (op != null)
                {
                    // Here an asynchronous load is finished, and its isDone set, at the end of the
                    // frame that requested it, while Unity loads such a scene over later frames.
                    op.isDone = true;
                }
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !quitRequested; i++)
            {
                Frame();
            }
        }

        // OnApplicationPause(true/false) to every running behaviour, as when the player leaves or comes back
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Running())
            {
                MethodInfo m = Messages.Find(mb.GetType(), "OnApplicationPause", 1);
                if (m != null)
                {
                    Messages.Call(mb, m, new object[] { paused });
                }
            }
        }

        // OnApplicationQuit to every running behaviour, then prefs written out, as Unity does on quit.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Running())
            {
                Messages.Call(mb, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
            quitRequested = true;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static void Post(Action action)
        {
            lock (posted)
            {
                posted.Add(action);
            }
        }

        private static void RunPosted()
        {
            Action[] todo;
            lock (posted)
            {
                todo = posted.ToArray();
                posted.Clear();
            }
            foreach (Action a in todo)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        private static List<MonoBehaviour> Running()
        {
            behaviours.RemoveAll(mb => mb.destroyed);
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.onEnabledState && mb.gameObject != null && !mb.gameObject.isAsset)
                {
                    result.Add(mb);
                }
            }
            return result;
        }

        private static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in Running())
                {
                    if (!mb.started && !mb.destroyed && mb.onEnabledState)
                    {
                        mb.started = true;
                        again = true;
                        Messages.Call(mb, "Start");
                    }
                }
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static List<GameObject> Roots()
        {
            roots.RemoveAll(go => go.destroyed);
            return new List<GameObject>(roots);
        }

        internal static void AddBehaviour(MonoBehaviour mb)
        {
            behaviours.Add(mb);
        }

        internal static void AddCoroutine(Coroutine c)
        {
            coroutines.Add(c);
        }

        internal static void AddInvoke(MonoBehaviour target, string methodName, float time, float repeatRate)
        {
            invokes.Add(new InvokeEntry { target = target, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string methodName)
        {
            invokes.RemoveAll(e => e.target == target && (methodName == null || e.methodName == methodName));
        }

        internal static bool IsInvoking(MonoBehaviour target, string methodName)
        {
            return invokes.Exists(e => ReferenceEquals(e.target, target) && (methodName == null || e.methodName == methodName));
        }

        private static void RunInvokes()
        {
            List<InvokeEntry> due = invokes.FindAll(e => e.time <= Time.time);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (InvokeEntry e in due)
            {
                if (!invokes.Contains(e))
                {
                    continue;
                }
                if (e.repeatRate > 0f)
                {
                    e.time += e.repeatRate;
                }
                else
                {
                    invokes.Remove(e);
                }
                if (e.target.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                Messages.Call(e.target, e.methodName);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new DestroyEntry { target = obj, time = Time.time + t });
        }

        private static void RunDestroys()
        {
            List<DestroyEntry> due = destroys.FindAll(e => e.time <= Time.time);
            destroys.RemoveAll(e => e.time <= Time.time);
            foreach (DestroyEntry e in due)
            {
                DestroyNow(e.target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (GameObject child in new List<GameObject>(go.SelfAndDescendants()))
                {
                    foreach (Component c in child.components.ToArray())
                    {
                        Lifecycle.Destroyed(c);
                    }
                    child.destroyed = true;
                }
                Transform parent = go.transform.parentValue;
                if (!ReferenceEquals(parent, null))
                {
                    parent.children.Remove(go.transform);
                }
                roots.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                Lifecycle.Destroyed(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        internal static void RequestLoad(string sceneName, AsyncOperation op)
        {
            pendingScene = sceneName;
            pendingOperation = op;
        }

        private static void LoadScene(string sceneName, bool first)
        {
            object[] sceneRoots;
            if (!scenes.TryGetValue(sceneName, out sceneRoots))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in Roots())
            {
                if (!go.keptOnLoad)
                {
                    DestroyNow(go);
                }
            }
            destroys.RemoveAll(e => e.target.destroyed);
            Application.loadedLevelName = sceneName;
            Lifecycle.Suspend();
            List<GameObject> built = new List<GameObject>();
            List<GameObject> scripts = new List<GameObject>();
            try
            {
                GameObject cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();
                built.Add(cam);
                foreach (object root in sceneRoots)
                {
                    Type t = root as Type;
                    if (t != null)
                    {
                        GameObject go = new GameObject(t.Name);
                        go.AddComponent(t);
                        built.Add(go);
                        scripts.Add(go);
                    }
                    else
                    {
                        GameObject prefab = (GameObject)Resources.Load((string)root, typeof(GameObject));
                        GameObject go = (GameObject)Object.Instantiate(prefab);
                        go.name = prefab.name;
                        built.Add(go);
                    }
                }
                SceneFiller.Fill(scripts, built);
            }
            finally
            {
                Lifecycle.Resume(null);
            }
            foreach (GameObject go in built)
            {
                Lifecycle.Refresh(go);
            }
            if (first && !initMethodsRun)
            {
                initMethodsRun = true;
                RunInitializeMethods();
            }
        }

        private static void RunInitializeMethods()
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || !Array.Exists(asm.GetReferencedAssemblies(), n => n.Name == "UnityEngine"))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type t in types)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                        {
                            Messages.Call(null, m, new object[0]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes no load type, unlike Unity's attribute, so every marked method runs once, after the
    /// first scene's objects are built and before any Start, much as with Unity's default
    /// AfterSceneLoad.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}
