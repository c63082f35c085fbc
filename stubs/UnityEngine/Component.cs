// Stand-in for the Unity engine (part: Component and Behaviour — what every component shares).
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Rigidbody rigidbody
        {
            get { return gameObject.rigidbody; }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return gameObject.rigidbody2D; }
        }

        public Collider collider
        {
            get { return gameObject.collider; }
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        /// <summary>
        /// A disabled script gets no Start or Update; OnEnable/OnDisable follow the change while
        /// its object is active.
        /// </summary>
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                MonoBehaviour b = this as MonoBehaviour;
                if ((object)b != null) b.RefreshState();
            }
        }
    }
}
