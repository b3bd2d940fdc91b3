// Stand-in for Unity's Component and Behaviour (engine stand-in: a part of a GameObject, reached through it).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        // Set by GameObject.AddComponent when the component is attached.
        internal GameObject owner;

        // Fields a view set to "" (null on purpose): Instantiate gives them no placeholder.
        internal List<string> keepNull;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set
            {
                if (owner == null)
                {
                    base.name = value;
                }
                else
                {
                    owner.name = value;
                }
            }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        // Unity 4 shortcuts (obsolete in later versions).
        public AudioSource audio
        {
            get { return owner.audio; }
        }

        public Renderer renderer
        {
            get { return owner.renderer; }
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                EnabledChanged();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && owner != null && owner.activeInHierarchy; }
        }

        // Copies the flag without the OnEnable/OnDisable a change would send (used by Instantiate).
        internal void SetEnabledQuietly(bool value)
        {
            enabledValue = value;
        }

        internal virtual void EnabledChanged()
        {
        }
    }
}
