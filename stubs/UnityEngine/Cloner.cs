// Engine stand-in internals: Instantiate's deep copy and the blank placeholders for views (views are plain view files; what they leave out is made blank on first use).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly stubs = typeof(Object).Assembly;

        // A concrete engine or plugin component (what a view object adds on lookup).
        internal static bool IsStubComponent(Type type)
        {
            return type.Assembly == stubs && !type.IsAbstract && typeof(Component).IsAssignableFrom(type);
        }

        // Deep copy of the hierarchy, its components and their fields, references inside pointed at the copy.
        // The copy gets Awake/OnEnable once it is complete.
        internal static Object Instantiate(Object original)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            Component component = original as Component;
            if (source == null && component == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            if (source == null)
            {
                source = component.gameObject;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> pairs = new List<Component>();
            GameObject clone = CopyTree(source, null, map, pairs);
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            t.localPosition = source.transform.position;
            t.localRotation = source.transform.rotation;
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map);
            }
            AddPlaceholders(clone);
            GoLive(clone);
            Wake(clone);
            if (component != null)
            {
                return (Object)map[component];
            }
            return clone;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.SetActiveQuietly(source.activeSelf);
            copy.tag = source.tag;
            copy.fromView = source.fromView;
            map[source] = copy;
            RectTransform from = source.rectTransform;
            RectTransform to = copy.rectTransform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            to.pivot = from.pivot;
            to.sizeDelta = from.sizeDelta;
            if (parent != null)
            {
                to.parentTransform = parent;
                parent.children.Add(to);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.keepNull = c.keepNull;
                copy.Attach(made);
                map[c] = made;
                pairs.Add(c);
                pairs.Add(made);
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.owner, to, map, pairs);
            }
            return copy;
        }

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object);
        }

        // Game scripts: public fields, as Unity serializes them. Engine/plugin parts: all their fields.
        static bool IsSerialized(FieldInfo f, bool gameType)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            // Unlike Unity, a private game-script field marked [SerializeField] is not copied; the
            // copy keeps whatever its constructor and field initializers set.
            return !gameType || f.IsPublic;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool gameType = from.GetType().Assembly != stubs;
            for (Type t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value;
                    if (IsSerialized(f, gameType) && TryCopy(f.GetValue(from), map, out value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
            Behaviour b = from as Behaviour;
            if (b != null)
            {
                ((Behaviour)to).SetEnabledQuietly(b.enabled);
            }
        }

        static bool Copyable(Type t)
        {
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool TryCopy(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            Object o = value as Object;
            if (o != null)
            {
                object mapped;
                if (map.TryGetValue(o, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            Type type = value.GetType();
            if (type.IsArray && type.GetArrayRank() == 1 && Copyable(type.GetElementType()))
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    TryCopy(source.GetValue(i), map, out item);
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (IsList(type) && Copyable(type.GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object entry in (IList)value)
                {
                    object item;
                    TryCopy(entry, map, out item);
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            // Every other reference type ends here, so a field holding a [Serializable] class, or
            // an array or list of them, is not copied and keeps the new component's own initial
            // value, whereas Unity deep-copies such fields.
            return false;
        }

        // On objects from a view, empty fields of game scripts get what Unity's serializer and the missing editor wiring
        // would have given: a blank child or asset for an engine/plugin object type, empty arrays and lists, "" for strings.
        internal static void AddPlaceholders(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all)
            {
                if (!go.fromView)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c.GetType().Assembly == stubs)
                    {
                        continue;
                    }
                    for (Type t = c.GetType(); !IsEngineBase(t); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (!IsSerialized(f, true) || f.GetValue(c) != null || (c.keepNull != null && c.keepNull.Contains(f.Name)))
                            {
                                continue;
                            }
                            Type ft = f.FieldType;
                            if (ft.Assembly == stubs && typeof(Object).IsAssignableFrom(ft))
                            {
                                // Unity leaves an unassigned object reference null; here a
                                // GameObject or component field instead gets an extra child named
                                // after the field, so child counts and GetChild indexes differ
                                // from the same object in Unity.
                                f.SetValue(c, Blank(ft, f.Name, go));
                            }
                            else if (ft.IsArray && ft.GetArrayRank() == 1 && Copyable(ft.GetElementType()))
                            {
                                f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                            }
                            else if (IsList(ft) && Copyable(ft.GetGenericArguments()[0]))
                            {
                                f.SetValue(c, Activator.CreateInstance(ft));
                            }
                            else if (ft == typeof(string))
                            {
                                f.SetValue(c, "");
                            }
                        }
                    }
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.rectTransform.children)
            {
                Collect(child.owner, all);
            }
        }

        // A blank child named after the member (carrying the component asked for), or a blank asset.
        internal static Object Blank(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject))
            {
                return BlankChild(owner, name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                {
                    return null;
                }
                GameObject child = BlankChild(owner, name);
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    return child.transform;
                }
                return child.AddComponent(type, owner.live);
            }
            return BlankAsset(type, name);
        }

        internal static GameObject BlankChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name, parent.live);
            child.fromView = true;
            child.rectTransform.parentTransform = parent.rectTransform;
            parent.rectTransform.children.Add(child.rectTransform);
            return child;
        }

        internal static Object BlankAsset(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                return null;
            }
            Object asset;
            try
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
            asset.name = name;
            return asset;
        }

        static void GoLive(GameObject go)
        {
            go.live = true;
            EngineHost.objects.Add(go);
            foreach (Component c in go.components)
            {
                EngineHost.Register(c);
            }
            foreach (Transform child in go.rectTransform.children)
            {
                GoLive(child.owner);
            }
        }

        static void Wake(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.Refresh();
                }
            }
            foreach (Transform child in go.rectTransform.children.ToArray())
            {
                Wake(child.owner);
            }
        }
    }
}
