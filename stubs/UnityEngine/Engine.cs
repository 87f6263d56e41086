// Engine stand-in (not Unity): the player loop that runs the scripts - messages, frames,
// coroutines, Invoke, Destroy, Instantiate and scene loading - driven by the host (StandIn.Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal string name;
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal object wait;
            internal int readyFrame;
            internal double until;
            internal bool done;
        }

        internal class Call
        {
            internal MonoBehaviour target;
            internal string method;
            internal double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static double time;
        internal static int frame;
        internal static string sceneName;
        static int pendingScene = -1;
        static AsyncOperation pendingAsync;
        static bool building;

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            methods[key] = found;
            return found;
        }

        // Calls a message; an exception is reported as Unity's console would and play goes on.
        internal static void Send(Component target, string name)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return;
            try
            {
                if (m.Invoke(target, null) is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Report(ex.InnerException.ToString());
            }
        }

        internal static void Report(string error)
        {
            Host.Errors.Add(error);
            Host.Print("Error: " + error);
        }

        internal static void Wake(Behaviour b)
        {
            if (building || b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledField && !b.onEnableCalled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Send(b, "OnDisable");
        }

        static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
            }
            return list;
        }

        internal static void ActiveChanged(GameObject root, bool active)
        {
            foreach (GameObject go in Tree(root))
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Behaviour b)) continue;
                    if (active)
                    {
                        Wake(b);
                        continue;
                    }
                    Disable(b);
                    routines.ForEach(r => r.done |= r.owner == b);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.go.activeInHierarchy)
            {
                Report("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
                return null;
            }
            Routine r = new Routine { owner = owner };
            r.stack.Push(body);
            Step(r);
            if (!r.done) routines.Add(r);
            return new Coroutine { routine = r };
        }

        static void Step(Routine r)
        {
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Report(ex.ToString());
                    r.done = true;
                    return;
                }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count > 0) continue;
                    r.done = true;
                    return;
                }
                r.wait = top.Current;
                if (r.wait is IEnumerator inner)
                {
                    r.stack.Push(inner);
                    continue;
                }
                r.readyFrame = frame + 1;
                if (r.wait is WaitForSeconds w) r.until = time + w.seconds - 1e-6;
                return;
            }
        }

        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case WaitForSeconds _: return time >= r.until;
                case WaitForEndOfFrame _: return false;
                case Coroutine c: return c.routine.done;
                // A yielded WWW counts as ready at once, so the routine resumes at its next pass
                // with no download; Unity waits until the WWW is done.
                case WWW _: return true;
                case AsyncOperation op: return op.isDone;
                default: return frame >= r.readyFrame;
            }
        }

        // One frame: Start, Update, coroutines, Invokes, then the end of the frame.
        internal static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.started || !b.awoken || !b.isActiveAndEnabled) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.done && Ready(r)) Step(r);
            }
            foreach (Call c in invokes.ToArray())
            {
                if (c.due > time + 1e-6 || !invokes.Remove(c) || c.target.destroyed) continue;
                Send(c.target, c.method);
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.done && r.wait is WaitForEndOfFrame) Step(r);
            }
            routines.RemoveAll(r => r.done);
            foreach (KeyValuePair<Object, double> d in doomed.ToArray())
            {
                if (d.Value > time + 1e-6) continue;
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            if (pendingAsync != null && time >= pendingAsync.readyAt)
            {
                pendingScene = pendingAsync.scene;
                pendingAsync.isDone = true;
                pendingAsync = null;
            }
            if (pendingScene >= 0) Load(pendingScene);
            Input.EndFrame();
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!(obj is null)) doomed.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform stands for its whole game object here; Unity refuses to destroy a
            // Transform and logs an error instead.
            if (obj is Transform) obj = ((Transform)obj).gameObject;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                List<GameObject> tree = Tree(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) Finish(c);
                }
                go.transform.parentField?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
                return;
            }
            if (obj is Component comp)
            {
                if (comp is Behaviour b) Disable(b);
                Finish(comp);
                comp.go.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
                routines.ForEach(r => r.done |= r.owner == b);
                invokes.RemoveAll(call => call.target == b);
            }
            c.destroyed = true;
        }

        internal static void LoadLevel(int index)
        {
            if (index < 0 || index >= scenes.Count) Report("Scene " + index + " is not in the build");
            else pendingScene = index;
        }

        internal static void LoadLevel(string name)
        {
            LoadLevel(scenes.FindIndex(s => s.Key == name));
        }

        internal static AsyncOperation LoadLevelAsync(int index)
        {
            // The index is not range-checked here, unlike LoadLevel: one outside the build makes
            // Load throw on scenes[index] once the delay passes, where Unity logs an error.
            pendingAsync = new AsyncOperation { scene = index, readyAt = time + AsyncOperation.LoadSeconds };
            return pendingAsync;
        }

        // Every object but the kept ones goes, then the scene is built and wakes in creation order.
        internal static void Load(int index)
        {
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentField is null && !go.keep) DestroyNow(go);
            }
            sceneName = scenes[index].Key;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b) Wake(b);
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            time = 0;
            frame = 0;
            pendingScene = -1;
            pendingAsync = null;
            Time.timeScale = 1f;
        }

        internal static void Quit()
        {
            foreach (Behaviour b in behaviours.ToArray()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            Host.Quit = true;
        }

        // Clones the whole hierarchy, copies the components' serialized fields and points
        // references inside the clone at the clone's own parts.
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject clone = Clone(source, parent, map);
            clone.name = source.name + "(Clone)";
            if (parent is null) clone.transform.localPosition = source.transform.position;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            building = wasBuilding;
            if (clone.activeInHierarchy) ActiveChanged(clone, true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.activeField = source.activeField;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect) ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity's serialization, readonly fields and fields marked
                    // NonSerialized are copied too, and an instance of a plain serializable class
                    // is shared with the original through Remap rather than copied for the clone.
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)) || (t.Namespace ?? "").StartsWith("UnityEngine"))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
