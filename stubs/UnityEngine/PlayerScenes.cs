// Stand-in for the Unity player's scene loading (part of Player): registered scene code builds the objects, then null serialized references are filled with blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        class AsyncLoad
        {
            public string name;
            public AsyncOperation op;
            public int frames;
        }

        const int FillDepth = 2;

        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<string> s_SceneNames = new List<string>();
        static readonly Dictionary<int, string> s_HandleNames = new Dictionary<int, string>();
        static readonly List<AsyncLoad> s_AsyncLoads = new List<AsyncLoad>();
        static string s_PendingLoad;
        static int s_SceneHandle;
        static int s_LastHandle;
        static bool s_Loading;

        internal static int CurrentSceneHandle { get { return s_SceneHandle; } }

        public static void RegisterScene(string name, Action build)
        {
            if (!s_Scenes.ContainsKey(name)) s_SceneNames.Add(name);
            s_Scenes[name] = build;
        }

        internal static string SceneName(int handle)
        {
            string name;
            return s_HandleNames.TryGetValue(handle, out name) ? name : "";
        }

        // inside a frame the load happens at the frame's end, as Unity's does
        internal static void LoadScene(string name)
        {
            if (s_InFrame || s_Loading) s_PendingLoad = name;
            else LoadNow(name);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncLoad load = new AsyncLoad();
            load.name = name;
            load.op = new AsyncOperation();
            s_AsyncLoads.Add(load);
            return load.op;
        }

        // an async load activates on the frame after it was asked for (or once allowSceneActivation is set)
        static void RunAsyncLoads()
        {
            foreach (AsyncLoad load in s_AsyncLoads.ToArray())
            {
                if (load.frames++ < 1 || !load.op.allowSceneActivation) continue;
                s_AsyncLoads.Remove(load);
                LoadNow(load.name);
                load.op.Finish();
            }
        }

        static void LoadNow(string name)
        {
            Action build;
            if (!s_Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in LiveObjects())
            {
                if (go.m_Transform.m_Parent == null && !go.m_Kept) DestroyNow(go);
            }
            s_SceneHandle = ++s_LastHandle;
            s_HandleNames[s_SceneHandle] = name;

            s_Loading = true;
            s_DeferDepth++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            FillScene(s_SceneHandle);
            s_DeferDepth--;
            s_Loading = false;

            foreach (GameObject go in LiveObjects())
            {
                if (go.m_Transform.m_Parent == null) Activate(go);
            }
            if (s_PendingLoad != null && !s_InFrame)
            {
                string next = s_PendingLoad;
                s_PendingLoad = null;
                LoadNow(next);
            }
        }

        // null serialized references of the game's components (not Unity's own) get placeholders
        static void FillScene(int handle)
        {
            // Unity does nothing like this: a reference field left unassigned in a scene stays
            // null when the scene loads, and no component, child object or asset is made for it.
            Dictionary<Component, int> depth = new Dictionary<Component, int>();
            Queue<Component> work = new Queue<Component>();
            foreach (GameObject go in LiveObjects())
            {
                if (go.m_SceneHandle != handle) continue;
                foreach (Component c in go.m_Components)
                {
                    depth[c] = 0;
                    work.Enqueue(c);
                }
            }
            while (work.Count > 0)
            {
                Component c = work.Dequeue();
                if (!Object.IsAlive(c)) continue;
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    if (IsStandIn(f.DeclaringType)) continue;
                    if (f.GetValue(c) != null) continue;
                    Component made = Fill(c, f, depth[c]);
                    if (made != null && !depth.ContainsKey(made))
                    {
                        depth[made] = depth[c] + 1;
                        work.Enqueue(made);
                    }
                }
            }
        }

        static Component Fill(Component owner, FieldInfo f, int depth)
        {
            Type t = f.FieldType;
            if (typeof(Component).IsAssignableFrom(t))
            {
                Component only = null;
                int count = 0;
                foreach (GameObject go in LiveObjects())
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (!t.IsInstanceOfType(c)) continue;
                        only = c;
                        count++;
                    }
                }
                // Unity never assigns a reference by finding the one live component of the field's
                // type.
                if (count == 1)
                {
                    f.SetValue(owner, only);
                    return null;
                }
                // a blank made for a field does not make more of its own kind
                if (t.IsAbstract || t.ContainsGenericParameters || depth >= FillDepth || (depth > 0 && t.IsInstanceOfType(owner))) return null;
                GameObject child = BlankChild(owner, f.Name);
                Component made = child.GetComponent(t);
                f.SetValue(owner, made);
                return made;
            }
            if (t == typeof(GameObject))
            {
                f.SetValue(owner, BlankChild(owner, f.Name));
                return null;
            }
            if (Resources.IsBlankable(t))
            {
                f.SetValue(owner, BlankAsset(t, f.Name));
            }
            return null;
        }

        static GameObject BlankChild(Component owner, string name)
        {
            GameObject child = new GameObject(name);
            child.m_Transform.SetParent(owner.transform, false);
            return child;
        }
    }
}
