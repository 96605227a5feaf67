// Stand-in for Unity: Object, GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject,
// with Unity's null semantics for destroyed objects and copies made by Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !this;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }

        public static void Destroy(Object obj)
        {
            if (obj) Engine.QueueDestroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, (position, rotation));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                // Only components are collected, so asking for GameObject or a ScriptableObject
                // type gives an empty array here, while Unity returns those objects too.
                foreach (var c in go._components) if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        private static T Clone<T>(T original, Transform parent, (Vector3, Quaternion)? pose) where T : Object
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)(Object)original;

            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map, null);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), typeof(Component), map);
            }

            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            else
            {
                root.MoveToScene(Engine.CreationScene);
                if (pose.HasValue)
                {
                    root.transform.position = pose.Value.Item1;
                    root.transform.rotation = pose.Value.Item2;
                }
                else
                {
                    root.transform.position = source.transform.position;
                    root.transform.rotation = source.transform.rotation;
                }
            }

            Engine.AwakeTree(root);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(source.name, parent, parent == null ? SceneData.Prefabs : parent.gameObject._scene);
            copy._activeSelf = source._activeSelf;
            copy.layer = source.layer;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source._components)
            {
                if (c is Transform) continue;
                // Made without running its constructor or field initializers, whereas Unity
                // constructs the new component before loading serialized values into it.
                var cc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                cc._gameObject = copy;
                copy._components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform._children) CloneTree(child.gameObject, map, copy.transform);
            return copy;
        }

        /// <summary>
        /// Copies every instance field, private and non-serialized ones too, whereas Unity's
        /// Instantiate carries over only serialized fields.
        /// </summary>
        private static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (; type != null && type != stop; type = type.BaseType)
            {
                if (type == typeof(MonoBehaviour)) continue;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            // Lists and other reference values that are not Objects are returned as they are, so
            // the copy shares them with the source; Unity gives the copy its own serialized lists
            // and objects.
            return value;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal SceneData _scene;

        public int layer;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null, Engine.CreationScene) { }

        internal GameObject(string name, Transform parent, SceneData scene)
        {
            this.name = name;
            transform = new Transform();
            transform._gameObject = this;
            _components.Add(transform);
            _scene = scene;
            transform._parent = parent;
            if (parent == null) scene.roots.Add(this);
            else parent._children.Add(transform);
        }

        public bool activeSelf { get { return _activeSelf; } }
        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_scene.loaded) return false;
                for (Transform t = transform; t != null; t = t._parent) if (!t.gameObject._activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            if (value) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null) AddComponent(require.m_Type);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component._gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour mb && activeInHierarchy && !Engine.IsBuilding(_scene)) Engine.Awake(mb);
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components) if (type.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components) if (c is T t && !c._destroyed) return t;
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found, true);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found, bool isRoot)
        {
            if (!isRoot && !go._activeSelf) return;
            foreach (var c in go._components) if (c is T t && !c._destroyed) found.Add(t);
            foreach (var child in go.transform._children) Collect(child.gameObject, found, false);
        }

        public static GameObject Find(string name)
        {
            // Compares whole names only; Unity also accepts a path with slashes, such as a parent
            // name, a slash and a child name.
            foreach (var go in Engine.LiveObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        internal void MoveToScene(SceneData scene)
        {
            if (transform._parent == null) _scene.roots.Remove(this);
            else transform._parent._children.Remove(transform);
            transform._parent = null;
            scene.roots.Add(this);
            SetScene(scene);
        }

        internal void SetScene(SceneData scene)
        {
            _scene = scene;
            foreach (var child in transform._children) child.gameObject.SetScene(scene);
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return enabled && _gameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeTime;
        internal int resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Resume(coroutine);
            return coroutine;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            // The stub names the instance after its type; Unity leaves a new ScriptableObject's
            // name empty.
            instance.name = typeof(T).Name;
            return instance;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : PropertyAttribute { }
    public class CreateAssetMenuAttribute : Attribute { public string menuName; public string fileName; }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Holds a single type in a field named m_Type; Unity's attribute has m_Type0, m_Type1 and
        /// m_Type2 and constructors taking up to three types.
        /// </summary>
        public Type m_Type;
        public RequireComponent(Type type) { m_Type = type; }
    }
}
