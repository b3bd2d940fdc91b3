// Stand-in for Unity's GameObject (engine stand-in, no rendering: hierarchy, activation, components, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds an object's components, with its RectTransform always first, along with its own active
    /// flag. Live objects and their components join EngineHost's registries, and activation
    /// changes, AddComponent and DestroyTree deliver lifecycle calls through MonoBehaviour.Refresh
    /// and Teardown.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal RectTransform rectTransform;

        // live: part of the running scene (not a prefab asset); fromView: made from a view or a blank placeholder.
        internal bool live;
        internal bool fromView;
        internal bool keepOnLoad;
        bool activeValue = true;
        string tagValue = "Untagged";

        public GameObject(string name) : this(name, true)
        {
        }

        // Each component gets Awake and OnEnable at once, so it is ready on the next line.
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            rectTransform = new RectTransform();
            rectTransform.owner = this;
            components.Add(rectTransform);
            if (live)
            {
                this.live = true;
                EngineHost.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagValue; }
            // Any string is accepted here, while Unity throws when the tag is not defined in the
            // project's tag list.
            set { tagValue = value; }
        }

        public bool activeSelf
        {
            get { return activeValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                GameObject go = this;
                while ((object)go != null)
                {
                    if (!go.activeValue)
                    {
                        return false;
                    }
                    Transform p = go.rectTransform.parentTransform;
                    go = (object)p == null ? null : p.owner;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeValue == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeValue = value;
            if (live && wasActive != activeInHierarchy)
            {
                RefreshTree();
            }
        }

        internal void SetActiveQuietly(bool value)
        {
            activeValue = value;
        }

        // Sends Awake/OnEnable/OnDisable to the behaviours below whose active state changed.
        internal void RefreshTree()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.Refresh();
                }
            }
            foreach (Transform child in rectTransform.children.ToArray())
            {
                if (child.owner.activeValue)
                {
                    child.owner.RefreshTree();
                }
            }
        }

        public static GameObject Find(string name)
        {
            return EngineHost.FindObject(name, true);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponent(componentType, true);
        }

        internal Component AddComponent(Type type, bool wake)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return rectTransform;
            }
            foreach (Type required in RequiredTypes(type))
            {
                if (FindComponent(required) == null)
                {
                    AddComponent(required, wake);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (wake && mb != null)
            {
                mb.Refresh();
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (live)
            {
                EngineHost.Register(c);
            }
        }

        // The types named by [RequireComponent] on the type.
        static List<Type> RequiredTypes(Type type)
        {
            List<Type> result = new List<Type>();
            // Only m_Type0 of each attribute is read here, while Unity's RequireComponent can name
            // up to three types and adds each of them.
            foreach (RequireComponent attr in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (attr.m_Type0 != null)
                {
                    result.Add(attr.m_Type0);
                }
            }
            return result;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // On objects from a view (and blank placeholders) a missing engine or plugin component is added on lookup.
        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // Adding a component on lookup differs from Unity, where GetComponent never adds one
            // and gives null when none is attached.
            if (c == null && fromView && !destroyed && Cloner.IsStubComponent(type))
            {
                c = AddComponent(type, true);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            if ((object)c == null)
            {
                return default(T);
            }
            return (T)(object)c;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        public void SendMessage(string methodName)
        {
            Messages.SendToObject(this, methodName, false, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.SendToObject(this, methodName, true, value);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored here. In Unity, RequireReceiver logs an error when
            // no method answers the message, and DontRequireReceiver stays silent.
            Messages.SendToObject(this, methodName, true, value);
        }

        // Unity 4 shortcuts (obsolete in later versions).
        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        // Ends the object and everything below it now: OnDisable and OnDestroy first, then all are marked destroyed.
        internal void DestroyTree()
        {
            if (destroyed || !live)
            {
                return;
            }
            Teardown();
            MarkDestroyed();
            Transform p = rectTransform.parentTransform;
            if ((object)p != null)
            {
                p.children.Remove(rectTransform);
                rectTransform.parentTransform = null;
            }
        }

        void Teardown()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.Teardown();
                }
            }
            foreach (Transform child in rectTransform.children.ToArray())
            {
                child.owner.Teardown();
            }
        }

        void MarkDestroyed()
        {
            foreach (Transform child in rectTransform.children.ToArray())
            {
                child.owner.MarkDestroyed();
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            destroyed = true;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed || c is Transform)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && live)
            {
                mb.Teardown();
            }
            c.destroyed = true;
            components.Remove(c);
        }
    }
}
