// Stand-in for the Unity engine (part: UnityEngine.Object — base of every engine object, with
// Instantiate, Destroy, DontDestroyOnLoad and the Find functions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string mName;

        // Set when the object is really gone (end of frame after Destroy); from then on it compares
        // equal to null, as in the engine.
        internal bool destroyed;

        public string name
        {
            get
            {
                Component c = this as Component;
                return c != null ? c.gameObject.name : mName;
            }
            set
            {
                Component c = this as Component;
                if (c != null) c.gameObject.name = value;
                else mName = value;
            }
        }

        #region Null comparison of destroyed objects
        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }
        #endregion

        #region Instantiate
        public static Object Instantiate(Object original)
        {
            return Clone(original);
        }

        /// <summary>
        /// Copies the whole hierarchy of the original's GameObject with all components, then points
        /// every reference into the source hierarchy at its counterpart in the copy. Awake/OnEnable run
        /// only once the copy is complete, with the source root's active state.
        /// </summary>
        static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CloneHierarchy(source, null, map, sources);
            foreach (Component c in sources) CopyFields(c, (Component)map[c], map);

            copy.name = source.name + "(Clone)";
            copy.SetActive(source.activeSelf);
            return map[original];
        }

        static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name);
            // The root stays inactive until the copy is complete.
            go.activeSelfField = parent != null && src.activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.transform.CopyLocalFrom(src.transform, parent);
            map[src] = go;
            map[src.transform] = go.transform;

            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component clone = go.AttachComponent(c.GetType());
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)clone).enabledField = b.enabledField;
                map[c] = clone;
                sources.Add(c);
            }
            foreach (Transform child in src.transform.children)
                CloneHierarchy(child.gameObject, go.transform, map, sources);
            return go;
        }

        /// <summary>
        /// Copies the fields declared below the engine's base classes. Values, strings and object
        /// references are copied (references remapped), arrays and List&lt;T&gt; get their own copy;
        /// any other reference keeps the copy's own freshly initialised value when it has one, so
        /// collections a script creates for itself are not shared between a prefab and its copies.
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    object value = f.GetValue(src);
                    if (value == null || value is string || f.FieldType.IsValueType)
                        f.SetValue(dst, value);
                    else if (value is Object)
                        f.SetValue(dst, Remap(value, map));
                    else if (value is Array)
                    {
                        Array a = (Array)((Array)value).Clone();
                        if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                            for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                        f.SetValue(dst, a);
                    }
                    else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList list = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in (IList)value) list.Add(Remap(item, map));
                        f.SetValue(dst, list);
                    }
                    else if (f.GetValue(dst) == null)
                        f.SetValue(dst, value);
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            return (object)o != null && map.TryGetValue(o, out mapped) ? mapped : value;
        }
        #endregion

        #region Destroy
        public static void Destroy(Object obj, float t = 0f)
        {
            if ((object)obj != null) Engine.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }
        #endregion

        #region Find
        /// <summary>
        /// Components (enabled or not) of the given type on scene objects that are active in the
        /// hierarchy.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            List<GameObject> objects = Engine.objects;
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.activeInHierarchy) continue;
                for (int j = 0; j < go.components.Count; j++)
                {
                    T c = go.components[j] as T;
                    if ((object)c != null) found.Add(c);
                }
            }
            return found.ToArray();
        }
        #endregion
    }
}
