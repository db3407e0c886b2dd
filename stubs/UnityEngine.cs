// Stand-in for Unity's engine (UnityEngine): objects, components, Instantiate's cloning and the
// frame loop. Unity is not on this machine and is not rebuilt; this plain stand-in lets the game's
// scripts run. StandInEngine, at the end, is the stand-in's own entry and not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool forgotten;
        public string name { get; set; }

        // As in Unity, a forgotten (destroyed) object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.forgotten;
            bool bNull = (object)b == null || b.forgotten;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return this == other as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original) { return StandInEngine.Clone(original); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in StandInEngine.objects)
            {
                // Only the GameObject's own active flag is checked; Unity also skips objects under
                // an inactive parent.
                T found = gameObject.activeSelf ? gameObject.GetComponent<T>() : null;
                if (found != null) return found;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            StandInEngine.objects.Add(this);
            AddComponent<Transform>();
        }

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable runs and the object's coroutines
        /// keep going, whereas Unity stops the coroutines of a GameObject that is deactivated.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new() { return (T)Add(typeof(T)); }

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // The name is copied once here; in Unity, a component's name always reads its
            // GameObject's current name.
            component.name = name;
            if (component is Transform newTransform)
            {
                // A RectTransform takes the place of the plain Transform.
                components.Remove(transform);
                transform = newTransform;
            }
            components.Add(component);
            // Awake waits for the next StandInEngine.Frame here; Unity runs it inside AddComponent
            // on an active GameObject.
            if (component is MonoBehaviour behaviour) StandInEngine.newBehaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            // This stub starts a coroutine even on an inactive GameObject; Unity refuses to start
            // one there and logs an error.
            if (coroutine.MoveNext()) StandInEngine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) { StandInEngine.coroutines.Remove(coroutine); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float wait;

        internal bool MoveNext()
        {
            if (!routine.MoveNext()) return false;
            WaitForSeconds delay = routine.Current as WaitForSeconds;
            wait = delay == null ? 0 : delay.seconds;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>World position = parent's world position + localPosition; no rotation or scale.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Changing the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform = value;
                position = world;
            }
        }

        public void SetParent(Transform newParent) { parent = newParent; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            // Anchors and pivot are not modelled here, so anchoredPosition is just the local x and
            // y; in Unity it is measured from the anchors.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// The stand-in's own entry, not Unity's API: runs frames and forgets the world between tests.
    /// </summary>
    public static class StandInEngine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> newBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

        /// <summary>The name SceneManager.LoadScene last loaded.</summary>
        public static string LoadedScene { get; internal set; }

        /// <summary>Presses a key for the next frame.</summary>
        public static void Press(KeyCode key) { keysPressed.Add(key); }

        /// <summary>
        /// One frame: Awake of new components, then Start and Update of components on active
        /// GameObjects, then the coroutines that were waiting when the frame began.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            keysDown.Clear();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            List<Coroutine> waiting = new List<Coroutine>(coroutines);
            List<MonoBehaviour> toAwake = new List<MonoBehaviour>(newBehaviours);
            newBehaviours.Clear();
            foreach (MonoBehaviour behaviour in toAwake) Call(behaviour, "Awake");

            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (!gameObject.activeSelf) continue;
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour && !newBehaviours.Contains(behaviour)) live.Add(behaviour);
                }
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour.started) continue;
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour.gameObject.activeSelf) Call(behaviour, "Update");
            }

            foreach (Coroutine coroutine in waiting)
            {
                if (!coroutines.Contains(coroutine)) continue;
                coroutine.wait -= deltaTime;
                if (coroutine.wait > 1e-4f) continue;
                if (!coroutine.MoveNext()) coroutines.Remove(coroutine);
            }
        }

        /// <summary>Runs frames of the given length for a span of seconds.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30)
        {
            for (int frame = (int)Math.Ceiling(seconds / deltaTime - 1e-3); frame > 0; frame--) Frame(deltaTime);
        }

        /// <summary>Forgets every object, so that each test starts clean.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.forgotten = true;
                foreach (Component component in gameObject.components) component.forgotten = true;
            }
            objects.Clear();
            newBehaviours.Clear();
            coroutines.Clear();
            keysPressed.Clear();
            keysDown.Clear();
            LoadedScene = null;
        }

        /// <summary>
        /// Clones a GameObject and its components. Field values are copied; one that pointed at
        /// the original's own GameObject or components points at the clone's. The clone's
        /// components are awake at once.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { layer = original.layer };
            copy.SetActive(original.activeSelf);
            Dictionary<object, object> own = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            own[original] = copy;
            foreach (Component component in original.components)
            {
                own[component] = component.GetType() == typeof(Transform) ? copy.transform : copy.Add(component.GetType());
            }
            foreach (Component component in original.components)
            {
                // Every instance field is copied here, including private and unserialized ones and
                // Transform's parent, and child objects are not cloned. Unity copies only
                // serialized fields, clones the whole hierarchy, and puts a clone made without a
                // parent at the scene root.
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        field.SetValue(own[component], value != null && own.TryGetValue(value, out object mine) ? mine : value);
                    }
                }
            }
            foreach (Component component in copy.components)
            {
                if (component is MonoBehaviour behaviour && newBehaviours.Remove(behaviour)) Call(behaviour, "Awake");
            }
            return copy;
        }

        static void Call(MonoBehaviour behaviour, string methodName)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    ((Action)Delegate.CreateDelegate(typeof(Action), behaviour, method))();
                    return;
                }
            }
        }
    }
}
