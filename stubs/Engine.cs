// Stand-in for the Unity engine: the player loop that wakes, updates, clones and destroys the
// scripts' objects. Engine itself is the host's side (Reset, Step); the rest is what Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        // While a scene is being built nothing wakes; the whole scene wakes once it is complete.
        internal static bool building;

        /// <summary>
        /// Host side: ends every object and puts the engine back as it is at launch.
        /// </summary>
        public static void Reset()
        {
            foreach (Object o in objects)
            {
                o.destroyed = true;
            }
            foreach (Object o in components)
            {
                o.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            Physics.pairs.Clear();
            InputAction.enabledActions.Clear();
            SceneManager.Reset();
            EventSystem.current = null;
            Time.Reset();
            Screen.Reset();
            QualitySettings.SetQualityLevel(0);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Application.isPlaying = true;
        }

        /// <summary>
        /// Host side: runs frames as Unity's player loop does, each lasting frameTime seconds.
        /// </summary>
        public static void Step(int frames = 1, float frameTime = 0.02f)
        {
            for (int f = 0; f < frames && Application.isPlaying; f++)
            {
                Time.NextFrame(frameTime);
                foreach (MonoBehaviour b in Live<MonoBehaviour>())
                {
                    if (b.awoken && !b.started && b.isActiveAndEnabled && !b.destroyed)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
                while (Time.NextFixedStep())
                {
                    Call("FixedUpdate");
                    Physics.Step();
                }
                // Unlike Unity, which sends LateUpdate to every started, active and enabled script
                // after Update each frame, this stub sends no LateUpdate at all.
                Call("Update");
                foreach (var invoke in invokes.FindAll(i => i.time <= Time.time))
                {
                    invokes.Remove(invoke);
                    if (invoke.target)
                    {
                        Send(invoke.target, invoke.method);
                    }
                }
                foreach (var c in coroutines.ToArray())
                {
                    coroutines.Remove(c);
                    if (c.frame == Time.frameCount)
                    {
                        coroutines.Add(c);
                    }
                    else if (c.owner && c.owner.gameObject.activeInHierarchy && c.routine.MoveNext())
                    {
                        coroutines.Add((c.owner, c.routine, Time.frameCount));
                    }
                }
                foreach (Animator a in Live<Animator>())
                {
                    if (Time.timeScale > 0 && a.isActiveAndEnabled)
                    {
                        a.Step();
                    }
                }
                foreach (AI.NavMeshAgent agent in Live<AI.NavMeshAgent>())
                {
                    if (agent.isActiveAndEnabled)
                    {
                        agent.Step();
                    }
                }
                foreach (ParticleSystem particles in Live<ParticleSystem>())
                {
                    particles.Step();
                }
                FlushDestroys();
                SceneManager.Step();
            }
        }

        internal static List<T> Live<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            return found;
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Send(b, message);
                }
            }
        }

        // Messages are found by name on the class or its base classes, private ones included, the most
        // derived winning. As in Unity, an exception in a script is logged and play goes on.
        internal static void Send(MonoBehaviour target, string message, object value = null)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == message);
                }
                messages[(type, message)] = method;
            }
            if (method == null || target.destroyed)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((owner, routine, Time.frameCount));
            }
        }

        // Awake once, when the object is first active, even for a disabled component; then OnEnable.
        internal static void Activate(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Wake(go, c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Wake(GameObject go, Component c)
        {
            if (building || !go.activeInHierarchy || c.destroyed)
            {
                return;
            }
            if (c is ParticleSystem particles)
            {
                particles.Play();
            }
            if (c is MonoBehaviour b)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                EnabledChanged(b);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.onEnabled)
                {
                    b.onEnabled = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (!was && go.activeInHierarchy)
            {
                Activate(go);
            }
            else if (was && !go.activeInHierarchy)
            {
                Deactivate(go);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b.awoken || b.destroyed || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled && !b.onEnabled)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
            else if (!b.enabled && b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Destroy(Object o)
        {
            if (o && !pendingDestroys.Contains(o))
            {
                pendingDestroys.Add(o);
            }
        }

        static void FlushDestroys()
        {
            foreach (Object o in pendingDestroys.ToArray())
            {
                DestroyNow(o);
            }
            pendingDestroys.Clear();
        }

        internal static void DestroyNow(Object o)
        {
            if (!o)
            {
                return;
            }
            // No OnDestroy message is sent here, unlike Unity, which sends OnDestroy to each
            // awoken script of a destroyed object and to an awoken script destroyed by itself.
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                go.transform.parent?.children.Remove(go.transform);
                Kill(go);
            }
            else if (o is Component c && !(o is Transform))
            {
                if (c is MonoBehaviour b && b.onEnabled)
                {
                    Send(b, "OnDisable");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                components.Remove(c);
            }
            foreach (Transform child in go.transform.children)
            {
                Kill(child.gameObject);
            }
        }

        // Instantiate: copies the hierarchy with its components' serialized fields; references that
        // point inside the original point at the copy's own objects.
        internal static Object Clone(Object original, Transform parent, (Vector3 position, Quaternion rotation)? pose)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            if (pose != null)
            {
                copy.transform.position = pose.Value.position;
                copy.transform.rotation = pose.Value.rotation;
            }
            copy.transform.SetParent(parent, pose != null);
            building = wasBuilding;
            Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, m_Active = source.activeSelf };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(k);
                    map[c] = k;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Public fields marked NonSerialized are copied too in this stub, and fields
                    // of types Unity does not serialize, such as a Dictionary, are copied by
                    // reference, whereas Unity's Instantiate leaves both as the new instance's own
                    // constructor sets them.
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other reference, such as an instance of a Serializable class, ends up shared by
            // the original and the copy in this stub, while Unity's Instantiate gives the copy its
            // own deep copy of it.
            return value;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Fixed at 0.02 seconds and read-only in this stub, while Unity's fixedDeltaTime defaults
        /// to 0.02 but can be set by scripts.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        static float fixedTime;

        internal static void NextFrame(float frameTime)
        {
            frameCount++;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
        }

        // As in Unity, fixed steps run as many times as the scaled time has advanced by them: none,
        // one or several in a frame.
        internal static bool NextFixedStep()
        {
            if (fixedTime + fixedDeltaTime > time + 0.0001f)
            {
                return false;
            }
            fixedTime += fixedDeltaTime;
            return true;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = 0;
            time = 0;
            fixedTime = 0;
            frameCount = 0;
        }
    }
}
