// Stand-in for Unity's player loop: the scene, the frame loop that the host (the example, the tests) drives,
// the lifecycle messages, coroutines, deferred Destroy and Instantiate's deep copy. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool started;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>Keeps a GameObject out of the scene, as a prefab: no lifecycle, not found by FindObjectsByType.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null);
            roots.Remove(go);
            go.isPrefab = true;
            return go;
        }

        internal static bool InScene(GameObject go)
        {
            var t = go.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return !t.gameObject.isPrefab && !t.gameObject.destroyed;
        }

        /// <summary>The GameObject and all below it, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
            {
                foreach (var d in Tree(c.gameObject))
                {
                    yield return d;
                }
            }
        }

        /// <summary>Every GameObject of the scene, active or not, in hierarchy order.</summary>
        public static IEnumerable<GameObject> SceneObjects() => roots.ToList().SelectMany(Tree);

        /// <summary>Runs one frame of the given length: Start, Update, coroutines, tweens, animators, then the deferred destroys.</summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeAsDouble += Time.deltaTime;
            Time.frameCount++;
            if (!started)
            {
                started = true;
                foreach (var go in SceneObjects().Where(g => g.activeInHierarchy).ToList())
                {
                    Activate(go);
                }
            }

            List<MonoBehaviour> live;
            while ((live = Behaviours<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var b in live)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Only Start and Update are sent to scripts each frame, while Unity also calls
            // LateUpdate and FixedUpdate.
            foreach (var b in Behaviours<MonoBehaviour>().Where(b => b.started).ToList())
            {
                if (b && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }

            foreach (var c in coroutines.ToList())
            {
                if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy))
                {
                    c.done = true;
                }
                if (!c.done && c.resumeFrame <= Time.frameCount && c.waitUntil <= Time.timeAsDouble + 1e-4)
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);

            DG.Tweening.DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);

            foreach (var a in Behaviours<Animator>().ToList())
            {
                a.Step(Time.deltaTime);
            }

            foreach (var d in destroyQueue.Where(d => d.at <= Time.timeAsDouble + 1e-4).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        /// <summary>Ends the scene: every object is destroyed at once, and time, input and tweens start over.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList())
            {
                DestroyNow(go);
            }
            roots.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            started = false;
            Time.timeScale = 1f;
            Time.timeAsDouble = 0;
            Time.frameCount = 0;
            Input.Reset();
            DG.Tweening.DOTween.KillAll();
        }

        static IEnumerable<T> Behaviours<T>() where T : Behaviour
            => Object.FindObjectsByType<T>(FindObjectsSortMode.None).Where(b => b.enabled);

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && m.GetBaseDefinition() == m));
                }
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls the method of that name, private ones included, as Unity's messages do; an int argument goes to a one-parameter form.</summary>
        internal static void Send(Component c, string name, int? argument = null)
        {
            foreach (var m in Methods(c.GetType(), name).Take(1))
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { argument ?? 0 };
                try
                {
                    m.Invoke(c, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
            }
        }

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                // Awake is sent once per component. OnEnable and OnDisable are never sent to
                // scripts here, while Unity sends them each time an object turns active or
                // inactive, and before OnDestroy.
                Send(mb, "Awake");
            }
            if (c is Animator a)
            {
                a.OnEnable();
            }
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                Awaken(c);
            }
        }

        static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Walk(child.gameObject, action);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!started || !InScene(go))
            {
                return;
            }
            Walk(go, g =>
            {
                if (nowActive)
                {
                    Activate(g);
                    return;
                }
                foreach (var a in g.components.OfType<Animator>())
                {
                    a.OnDisable();
                }
                foreach (var c in coroutines.Where(c => c.owner.gameObject == g))
                {
                    c.done = true;
                }
            });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.resumeFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, such as a nested IEnumerator or
            // WaitUntil, only waits one frame here. Unity first runs the nested routine to its end
            // or waits for the condition.
            c.waitUntil = c.routine.Current is WaitForSeconds w ? Time.timeAsDouble + w.seconds : 0;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                destroyQueue.Add((obj, Time.timeAsDouble + t));
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var c in go.components.ToList())
                {
                    DestroyNow(c);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                roots.Remove(go);
                go.destroyed = true;
                return;
            }
            if (obj is MonoBehaviour mb && mb.awoken)
            {
                Send(mb, "OnDestroy");
            }
            if (obj is Component comp && !(obj is Transform))
            {
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        internal static Object Instantiate(Object original, Transform parent, Vector3? position)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(copy.transform);
            }
            else
            {
                roots.Add(copy);
            }
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            if (started && InScene(copy) && copy.activeInHierarchy)
            {
                Walk(copy, Activate);
            }
            return map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(true) { name = source.name, active = source.activeSelf };
            map[source] = copy;
            foreach (var c in source.components)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var cc = Clone(child.gameObject, map);
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField], and the engine's own), pointing references inside the copy at the copies.</summary>
        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Events.UnityEventBase e:
                    return e.Copy();
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        copy.Add(CopyValue(item, map));
                    }
                    return copy;
                default:
                    // Any other value, including an instance of a plain [Serializable] class, ends
                    // up shared by the original and the copy, while Unity's Instantiate
                    // deep-copies such fields.
                    return value;
            }
        }
    }
}
