// Stand-in for the Unity engine (UnityEngine, its Events, EventSystems and UI): one in-memory scene of
// GameObjects with their Transforms and components, found, copied and destroyed as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal bool destroyed;

        public virtual string name { get; set; }

        // Unity's null: a destroyed Object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return a is null || b is null ? (a is null || a.destroyed) && (b is null || b.destroyed) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is null ? destroyed : ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        internal static IEnumerable<GameObject> Scene() => roots.ToList().SelectMany(root => root.gameObject.SelfAndBelow());

        /// <summary>
        /// Unlike Unity, which copies only serialized data, this clones every field of each
        /// component shallowly: references into the copied hierarchy, alone or in generic lists,
        /// are remapped, but any other reference object is shared, so a copied Button shares its
        /// original's onClick, listeners included, where Unity gives the copy its own event without
        /// runtime listeners.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is IList list && field.FieldType.IsGenericType)
                        {
                            var relinked = (IList)Activator.CreateInstance(field.FieldType);
                            foreach (object item in list)
                            {
                                relinked.Add(item is Object o && copies.TryGetValue(o, out Object c) ? c : item);
                            }
                            field.SetValue(component, relinked);
                        }
                        else if (value is Object o && copies.TryGetValue(o, out Object c))
                        {
                            field.SetValue(component, c);
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = (GameObject)original.MemberwiseClone();
            copies[original] = copy;
            copy.components = original.components.Select(component =>
            {
                var componentCopy = (Component)component.MemberwiseClone();
                componentCopy.gameObject = copy;
                copies[component] = componentCopy;
                return componentCopy;
            }).ToList();
            copy.transform.up = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Takes effect at once here, detaching the object from its parent immediately; Unity
        /// delays destruction until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else if (obj is GameObject gameObject)
            {
                gameObject.transform.siblings.Remove(gameObject.transform);
                foreach (GameObject below in gameObject.SelfAndBelow())
                {
                    below.destroyed = true;
                    below.components.ForEach(c => c.destroyed = true);
                }
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return Scene().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only scene objects, inactive ones included, are found here; Unity's version also returns
        /// assets and other loaded objects that are not in a scene.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>(true);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            roots.Add(transform);
        }

        public bool active { get; set; } = true;

        public bool activeInHierarchy => active && (transform.parent?.gameObject.activeInHierarchy ?? true);

        public Transform transform => (Transform)components[0];

        // As in Unity, a destroyed GameObject can no longer be used: it throws.
        public void SetActive(bool value) => active = destroyed ? throw new NullReferenceException($"{name} was destroyed") : value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform replacement)
            {
                Transform old = transform;
                replacement.up = old.up;
                replacement.children = old.children;
                replacement.children.ForEach(child => child.up = replacement);
                old.siblings[old.siblings.IndexOf(old)] = replacement;
                components[0] = replacement;
                old.destroyed = true;
            }
            else
            {
                components.Add(component);
            }
            return component;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndBelow().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        /// <summary>
        /// Matches the whole name only; Unity also treats a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Scene().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        internal IEnumerable<GameObject> SelfAndBelow()
        {
            return transform.children.SelectMany(child => child.gameObject.SelfAndBelow()).Prepend(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Transform : Component
    {
        internal Transform up;
        internal List<Transform> children = new List<Transform>();

        internal List<Transform> siblings => up == null ? roots : up.children;

        public Transform parent => up;

        public int childCount => children.Count;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public int GetChildCount() => childCount;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string step in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.name == step);
            }
            return found;
        }

        /// <summary>
        /// worldPositionStays is ignored and local values are kept; Unity, given true, adjusts
        /// local position, rotation and scale to keep the world placement.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            siblings.Remove(this);
            up = parent;
            siblings.Add(this);
        }

        public int GetSiblingIndex() => siblings.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }

        public Vector2 sizeDelta { get; set; }

        public Vector2 pivot { get; set; }
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Color(float r, float g, float b, float a);
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Button : EventSystems.UIBehaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }
}
