// Stand-in for the Unity engine; not part of the game. Objects, components and their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) =>
            EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Only a GameObject is accepted here; a component fails the cast, whereas Unity's
        /// DestroyImmediate also destroys components.
        /// </summary>
        public static void DestroyImmediate(Object obj) => ((GameObject)obj).Kill();

        /// <summary>
        /// A component fails the cast here, whereas Unity accepts one and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = original.Copy(parent);
            if (!EngineHost.loading) copy.Refresh();
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new RectTransform());
            EngineHost.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched here too, whereas Unity's GetComponentInChildren skips
        /// inactive objects by default.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (!EngineHost.loading) Refresh();
        }

        // Brings each script in line with whether its object is active now: Awake on the first
        // activation, then OnEnable; OnDisable, then its coroutines and Animation stop.
        internal void Refresh()
        {
            bool active = activeInHierarchy;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                if (destroyed) return;
                if (active && !mb.enabledNow)
                {
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        mb.Send("Awake");
                        if (destroyed) return;
                    }
                    mb.enabledNow = true;
                    mb.Send("OnEnable");
                }
                else if (!active && mb.enabledNow)
                {
                    mb.enabledNow = false;
                    mb.Send("OnDisable");
                    mb.routines.Clear();
                }
            }
            if (!active) foreach (Animation anim in components.OfType<Animation>()) anim.Stop();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Refresh();
        }

        internal void Kill()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
            transform.SetParent(null);
            EngineHost.objects.Remove(this);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            // The copy keeps its own new RectTransform, so sizeDelta and anchoredPosition are not
            // copied, whereas Unity's Instantiate copies them.
            foreach (Component c in components.Skip(1)) copy.Attach(c.Clone());
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;
        internal List<IEnumerator> routines = new List<IEnumerator>();

        // Calls the named engine message, private or inherited; false when there is none.
        internal bool Send(string method)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (info != null)
                {
                    info.Invoke(this, null);
                    return true;
                }
            }
            return false;
        }

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, EngineHost.time + time));

        public void StartCoroutine(IEnumerator routine)
        {
            // Every later step runs exactly one frame after the one before, whatever was yielded,
            // whereas Unity honours waits such as WaitForSeconds; this also returns no Coroutine.
            if (routine.MoveNext()) routines.Add(routine);
        }

        public void StopCoroutine(IEnumerator routine) => routines.Remove(routine);

        public void StopAllCoroutines() => routines.Clear();

        internal void StepRoutines()
        {
            foreach (IEnumerator routine in routines.ToList())
            {
                if (routines.Contains(routine) && !routine.MoveNext()) routines.Remove(routine);
            }
        }

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.enabledNow = copy.started = false;
            copy.routines = new List<IEnumerator>();
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Camera : Component
    {
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class Canvas : Component
    {
        public Camera worldCamera;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// This attribute does nothing here, whereas Unity's AddComponent also adds the required
        /// component.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute
    {
    }
}
