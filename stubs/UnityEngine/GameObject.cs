// Stand-in for the Unity engine (part: GameObject — components, active state, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;

        // A prefab template the host registered: never active, never updated; only copied.
        internal bool isAsset;

        // Created while a scene builder runs: Awake/OnEnable wait until the builder is done, as
        // a loaded scene is complete before its first Awake.
        internal bool loading;

        // Set on a root by DontDestroyOnLoad.
        internal bool keepOnLoad;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (Engine.buildingPrefab)
            {
                isAsset = true;
                return;
            }
            loading = Engine.sceneBuild != null;
            if (loading) Engine.sceneBuild.Add(this);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        #region Active state
        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || !activeSelfField) return false;
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            activeSelfField = value;
            RefreshHierarchy();
        }

        /// <summary>
        /// Brings every behaviour in this hierarchy in line with its active state: Awake and
        /// OnEnable for those that became active, OnDisable (and the end of their coroutines) for
        /// those that did not.
        /// </summary>
        internal void RefreshHierarchy()
        {
            RefreshBehaviours();
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.RefreshHierarchy();
        }

        internal void RefreshBehaviours()
        {
            if (!activeInHierarchy) Engine.StopCoroutines(this, null);
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) b.RefreshState();
            }
        }
        #endregion

        #region Components
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            Component c = AttachComponent(typeof(T));
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) b.RefreshState();
            return (T)c;
        }

        // Creates and attaches a component without any lifecycle call.
        internal Component AttachComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !isAsset) Engine.behaviours.Add(b);
            return c;
        }
        #endregion

        #region Shortcuts
        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }
        #endregion

        #region Messages
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the named method (any access level, no or one argument) on every script of this
        /// object.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b != null && !b.destroyed)
                        received |= Engine.CallMethod(b, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        #endregion
    }
}
