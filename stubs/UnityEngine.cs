// Stand-in for the game engine's core API (UnityEngine, UnityEngine.Events); it is not the engine.
// It holds only the members that src/ and example/ call, and runs the engine's lifecycle: Awake when
// a component is first active in the hierarchy, Start before its first frame, coroutines, Invoke,
// Instantiate and Destroy. The host (example/) drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private static int s_LastInstanceID;
        private readonly int m_InstanceID = ++s_LastInstanceID;
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public int GetInstanceID() { return m_InstanceID; }

        // As with the engine's objects, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bIsNull = ReferenceEquals(b, null) || b.m_Destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return m_InstanceID; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        /// <summary>
        /// Destroy marks the object at once, so it compares equal to null right after the call, and
        /// no OnDestroy or OnDisable runs; Unity delays destruction until after the current update
        /// loop and calls OnDestroy on a destroyed behaviour.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.m_Children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component component in gameObject.m_Components)
                {
                    component.m_Destroyed = true;
                }
                gameObject.transform.SetParent(null);
                Engine.s_Objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.m_Components.Remove(component);
            }
            obj.m_Destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_ActiveSelf = true;

        /// <summary>With typeof(RectTransform) among the types the object gets a RectTransform, as UI objects do.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            m_Components.Add(transform);
            Engine.s_Objects.Add(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only Awake follows activation in this stub; Unity also calls OnEnable on activation and
        /// OnDisable on deactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            m_ActiveSelf = value;
            Engine.Activate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            Serialization.InitDefaults(component);
            m_Components.Add(component);
            if (activeInHierarchy)
            {
                Engine.Awake(component);
            }
            return component;
        }

        public static GameObject Find(string name)
        {
            // The name is matched whole here; Unity treats a name containing '/' as a path through
            // the hierarchy.
            return Engine.s_Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain flag here, read only before Start; Unity also calls OnEnable or
        /// OnDisable when it changes.
        /// </summary>
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;

        /// <summary>Runs the routine up to its first yield at once, then on the frames (Engine.Frame).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even when the object is inactive; Unity refuses to start a
            // coroutine on an inactive object and logs an error.
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.Step())
            {
                Engine.s_Coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) { Engine.s_Coroutines.Remove(routine); }

        public void Invoke(string methodName, float time)
        {
            Engine.s_Invocations.Add(new Engine.Invocation(this, methodName, Engine.Time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.s_Invocations.RemoveAll(i => ReferenceEquals(i.m_Owner, this) && i.m_Method == methodName);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only OnEnable is called on the new asset; Unity calls Awake first, then OnEnable.
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            Serialization.InitDefaults(asset);
            Engine.Call(asset, "OnEnable");
            return asset;
        }
    }

    public class Transform : Component
    {
        [SerializeField] private Vector3 m_Position;
        [SerializeField] private Quaternion m_Rotation;
        [SerializeField] private Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;

        // The stand-in keeps world values only: moving a parent does not carry its children.
        public Vector3 position { get { return m_Position; } set { m_Position = value; } }
        public Quaternion rotation { get { return m_Rotation; } set { m_Rotation = value; } }
        /// <summary>
        /// The angles read back exactly as set, so -90 stays -90; Unity gives them normalized to
        /// 0–360, so -90 reads as 270.
        /// </summary>
        public Vector3 eulerAngles { get { return m_Rotation.eulerAngles; } set { m_Rotation.eulerAngles = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Transform parent { get { return m_Parent; } }

        public void SetParent(Transform parent)
        {
            if (!ReferenceEquals(m_Parent, null))
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.m_Children.Add(this);
            }
        }

        /// <summary>Turns the object so that its forward (+Z) axis points at the target.</summary>
        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            double horizontal = Math.Sqrt(direction.x * direction.x + direction.z * direction.z);
            if (horizontal == 0 && direction.y == 0)
            {
                return;
            }
            eulerAngles = new Vector3((float)(-Math.Atan2(direction.y, horizontal) * 180 / Math.PI),
                                      (float)(Math.Atan2(direction.x, direction.z) * 180 / Math.PI), 0f);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            m_Position = position;
            m_Rotation = rotation;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 100f, 100f);

        public Rect rect { get { return m_Rect; } }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // The rect's x and y do not change here; in Unity they follow the pivot, so with the
            // default centred pivot a width of 200 gives x = -100.
            if (axis == Axis.Horizontal)
            {
                m_Rect.width = size;
            }
            else
            {
                m_Rect.height = size;
            }
        }
    }

    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    /// <summary>The stand-in keeps a rotation as its Euler angles in degrees.</summary>
    [Serializable]
    public struct Quaternion
    {
        public Vector3 eulerAngles { get; set; }
        public static Quaternion identity { get { return default(Quaternion); } }
    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color white { get { return new Color(1f, 1f, 1f); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
        }
    }

    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so the maximum itself is never returned; Unity's float
            // Range can return it.
            return minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        private readonly IEnumerator m_Routine;
        internal double m_ResumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
        internal bool Step()
        {
            if (!m_Routine.MoveNext())
            {
                return false;
            }
            WaitForSecondsRealtime wait = m_Routine.Current as WaitForSecondsRealtime;
            // null (or anything else) resumes on the next frame.
            m_ResumeAt = Engine.Time + (wait != null ? wait.m_Seconds - 1e-6 : Engine.FrameTime / 2);
            return true;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    public class Material : Object
    {
        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class MeshRenderer : Component
    {
        [SerializeField] private Material m_Material;

        /// <summary>Each renderer has a material of its own, as the engine's renderer.material gives.</summary>
        public Material material
        {
            get { return ReferenceEquals(m_Material, null) ? m_Material = new Material() : m_Material; }
        }
    }

    public class BoxCollider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>The stand-in plays no animation; it remembers the last trigger set.</summary>
        public string LastTrigger { get; private set; }
        public void SetTrigger(string name) { LastTrigger = name; }
    }

    public class Camera : Behaviour { }

    public class AudioClip : Object { }

    /// <summary>A blank placeholder: a texture that has only its name.</summary>
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    /// <summary>
    /// The host's side of the stand-in, not part of the engine's API: the live objects, the clock,
    /// and the frame that runs Start, coroutines, due Invokes and the tweens.
    /// </summary>
    public static class Engine
    {
        internal const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invocations = new List<Invocation>();
        private static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        private static long s_Frame;

        /// <summary>Seconds of play since the world began.</summary>
        internal static double Time { get { return s_Frame / 60.0; } }

        public static IEnumerable<GameObject> Objects { get { return s_Objects.ToArray(); } }

        /// <summary>
        /// A frame calls no Update, LateUpdate or FixedUpdate; Unity calls them on every active,
        /// enabled behaviour each frame.
        /// </summary>
        public static void Frame()
        {
            s_Frame++;
            foreach (MonoBehaviour behaviour in s_PendingStart.ToArray())
            {
                if (behaviour.m_Destroyed || behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    s_PendingStart.Remove(behaviour);
                    if (!behaviour.m_Destroyed)
                    {
                        Call(behaviour, "Start");
                    }
                }
            }
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                // The engine ends the coroutines of an object that is destroyed or deactivated.
                bool ended = coroutine.m_Owner == null || !coroutine.m_Owner.gameObject.activeInHierarchy;
                if (s_Coroutines.Contains(coroutine) && (ended || Time >= coroutine.m_ResumeAt && !coroutine.Step()))
                {
                    s_Coroutines.Remove(coroutine);
                }
            }
            foreach (Invocation invocation in s_Invocations.ToArray())
            {
                if (Time >= invocation.m_Time - 1e-6 && s_Invocations.Remove(invocation) && invocation.m_Owner != null)
                {
                    Call(invocation.m_Owner, invocation.m_Method);
                }
            }
            DG.Tweening.DOTween.Update(FrameTime);
        }

        /// <summary>An empty world: every object destroyed, no coroutine, Invoke or tween, the clock at 0.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in s_Objects.ToArray())
            {
                Object.Destroy(gameObject);
            }
            s_Coroutines.Clear();
            s_Invocations.Clear();
            s_PendingStart.Clear();
            s_Frame = 0;
            DG.Tweening.DOTween.Clear();
        }

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour m_Owner;
            internal readonly string m_Method;
            internal readonly double m_Time;

            internal Invocation(MonoBehaviour owner, string method, double time)
            {
                m_Owner = owner;
                m_Method = method;
                m_Time = time;
            }
        }

        /// <summary>Awakes every component of the object and its children that is now active in the hierarchy.</summary>
        internal static void Activate(GameObject gameObject)
        {
            foreach (Component component in gameObject.m_Components.ToArray())
            {
                if (!gameObject.activeInHierarchy)
                {
                    return;
                }
                Awake(component);
            }
            foreach (Transform child in gameObject.transform.m_Children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Awake(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                s_PendingStart.Add(behaviour);
                Call(behaviour, "Awake");
            }
        }

        /// <summary>Calls the message method (Awake, Start, an Invoke's target) that the object's type declares, if any.</summary>
        internal static void Call(object target, string methodName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(target, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        // The exception is rethrown, ending the frame or the call that awoke the
                        // object; Unity logs an exception from Awake, Start or an Invoke and
                        // carries on.
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Instantiate: copies the whole hierarchy with its components and serialized fields,
        /// pointing references into the hierarchy at the copy's parts, places it, then awakes it.
        /// </summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned; passing a component throws InvalidCastException
            // here, while Unity's Instantiate copies the component's object and returns the copied
            // component.
            GameObject source = (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = CloneHierarchy(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component)
                {
                    Serialization.CopyFields(pair.Key, pair.Value, map);
                }
            }
            Vector3 offset = position - source.transform.position;
            foreach (object copy in map.Values)
            {
                Transform transform = copy as Transform;
                if (transform != null)
                {
                    transform.position = transform.position + offset;
                }
            }
            clone.transform.rotation = rotation;
            Activate(clone);
            return clone;
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name, source.transform.GetType());
            clone.SetActive(source.activeSelf);
            clone.transform.SetParent(parent);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component component in source.m_Components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = clone;
                clone.m_Components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CloneHierarchy(child.gameObject, clone.transform, map);
            }
            return clone;
        }
    }

    /// <summary>What the engine serializes: public or [SerializeField] instance fields of types it can store.</summary>
    internal static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !field.IsNotSerialized
                        && CanStore(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static bool CanStore(Type type)
        {
            if (type.IsArray || IsList(type))
            {
                return CanStore(type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0]);
            }
            return typeof(Object).IsAssignableFrom(type)
                || type.IsSerializable && !type.IsGenericType && type != typeof(object) && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsPlainClass(Type type)
        {
            return type.IsClass && type != typeof(string) && !type.IsArray && !IsList(type) && !typeof(Object).IsAssignableFrom(type);
        }

        /// <summary>The engine's defaults for a new component or asset: "" for strings, empty lists, instances of nested classes.</summary>
        internal static void InitDefaults(object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value == null && (type == typeof(string) || type.IsArray || IsList(type) || IsPlainClass(type)))
                {
                    value = type == typeof(string) ? string.Empty
                        : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0)
                        : Activator.CreateInstance(type, true);
                    field.SetValue(target, value);
                }
                if (value is Array array && IsPlainClass(type.GetElementType()))
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array.GetValue(i) == null)
                        {
                            array.SetValue(Activator.CreateInstance(type.GetElementType(), true), i);
                        }
                        InitDefaults(array.GetValue(i));
                    }
                }
                else if (IsPlainClass(type))
                {
                    InitDefaults(value);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in Fields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Material material)
            {
                return new Material(material);
            }
            if (value is Object || value is UnityEvent)
            {
                Func<object, object> remap = o => o != null && map.TryGetValue(o, out object copy) ? copy : o;
                return value is UnityEvent unityEvent ? unityEvent.Clone(remap) : remap(value);
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction listener in m_Listeners.ToArray())
            {
                listener();
            }
        }

        /// <summary>A copy whose listeners call, on their targets, what remap gives (Instantiate's copies).</summary>
        internal UnityEvent Clone(Func<object, object> remap)
        {
            UnityEvent copy = new UnityEvent();
            foreach (UnityAction listener in m_Listeners)
            {
                // Listeners added at run time are copied, pointed at the copies' parts; Unity does
                // not serialize runtime listeners, so an instantiated copy starts without them.
                copy.m_Listeners.Add(listener.Target == null ? listener
                    : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), remap(listener.Target), listener.Method));
            }
            return copy;
        }
    }
}
