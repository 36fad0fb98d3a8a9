// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject) and its serialization attributes: plain code, not Unity, that lets the game's
// scripts run here. Instantiate copies a hierarchy as Unity's loader does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object counts as null, as in Unity.
        /// </summary>
        public static implicit operator bool(Object obj) {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            return ((bool)a || (bool)b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return base.Equals(other);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies the hierarchy of a GameObject or of a component's object: new component instances
        /// whose serialized fields are copied, references into the hierarchy pointing at the copies.
        /// The copy's scripts then awake, and the copy matching the original is returned.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyHierarchy(source, copies);
            root.name = source.name + "(Clone)";
            root.transform.Attach(parent);
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in copies) {
                if (pair.Key is Component && !(pair.Key is Transform)) {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }
            root.AwakeScripts();
            return (T)copies[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> copies) {
            var copy = new GameObject(source.name);
            copy.active = source.active;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components) {
                if (!(component is Transform)) {
                    var instance = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(instance);
                    copies[component] = instance;
                }
            }
            foreach (Transform child in source.transform.children) {
                CopyHierarchy(child.gameObject, copies).transform.Attach(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies) {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType) {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    // Public fields marked NonSerialized are copied here too, whereas Unity's
                    // Instantiate leaves them at their defaults.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField))) {
                        field.SetValue(to, Remap(field.GetValue(from), copies));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> copies) {
            if (value is Array array) {
                var copiedArray = (Array)array.Clone();
                for (int i = 0; i < copiedArray.Length; i++) {
                    copiedArray.SetValue(Remap(array.GetValue(i), copies), i);
                }
                return copiedArray;
            }
            if (value is Object obj && copies.TryGetValue(obj, out Object copy)) {
                return copy;
            }
            // Any value other than an array or a copied hierarchy object is shared, not copied, so
            // a List or serializable class instance ends up shared by original and clone, where
            // Unity gives the clone its own copy.
            return value;
        }

        /// <summary>
        /// Takes effect at the end of the frame in which t seconds of scaled time have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) {
            Engine.Destroy(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Components of type T on active scene objects, in creation order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            // Only components are searched, so asking for GameObject gives an empty array, unlike
            // Unity.
            return Engine.sceneObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inScene = true;

        public GameObject(string name) {
            this.name = name;
            Attach(new Transform());
            Engine.sceneObjects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf {
            get { return active; }
        }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name) {
            // The name is matched whole, so a slash-separated path finds nothing, unlike Unity's
            // Find.
            return Engine.sceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// Activating a scene object awakes the scripts in it that have not awoken yet.
        /// </summary>
        public void SetActive(bool value) {
            // Only Awake is sent; Unity also sends OnEnable or OnDisable when the active state
            // changes.
            active = value;
            AwakeScripts();
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T();
            Attach(component);
            AwakeScripts();
            return component;
        }

        internal void Attach(Component component) {
            component.owner = this;
            components.Add(component);
            if (component is Transform t && transform == null) {
                transform = t;
            }
        }

        internal void AwakeScripts() {
            if (!inScene || Engine.loading || !activeInHierarchy) {
                return;
            }
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()) {
                if (!script.awoken) {
                    script.awoken = true;
                    script.Call("Awake");
                }
            }
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.AwakeScripts();
            }
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Itself first, then its active children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>() {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children) {
                if (found != null) {
                    break;
                }
                if (child.gameObject.activeInHierarchy) {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public T GetComponentInParent<T>() {
            T found = GetComponent<T>();
            return found == null && transform.parent != null ? transform.parent.gameObject.GetComponentInParent<T>() : found;
        }

        public void SendMessage(string methodName, object value) {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()) {
                // A script without the method is skipped silently; Unity by default logs an error
                // when nothing receives the message.
                script.Call(methodName, value);
            }
        }
    }

    public class Component : Object {
        internal GameObject owner;

        public GameObject gameObject {
            get { return owner; }
        }

        public Transform transform {
            get { return owner.transform; }
        }

        public T GetComponent<T>() {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>() {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain field here, so switching it sends no OnEnable or OnDisable as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled {
            get { return enabled && !destroyed && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken;
        internal bool started;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs the routine to its first yield at once; the player loop resumes it after.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Sends a script message, found by name, private ones too. An exception is logged and the
        /// game goes on, as in Unity.
        /// </summary>
        internal void Call(string message, object argument = null) {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method)) {
                method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(GetType(), message)] = method;
            }
            try {
                method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject, new() {
            // A plain constructor call with no Awake or OnEnable, whereas Unity's CreateInstance
            // sends both.
            return new T();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    public sealed class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }

    public sealed class SpaceAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        /// <summary>
        /// The type is dropped, so adding a component adds none of its required components as Unity
        /// would.
        /// </summary>
        public RequireComponent(Type requiredComponent) {
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute {
        public string menuName;
    }
}
