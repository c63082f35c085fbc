// Stand-in for the Unity engine (part: MonoBehaviour — lifecycle state, coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by the engine: Awake done, Start done, OnEnable sent last.
        internal bool awoken;
        internal bool started;
        internal bool onEnabled;

        /// <summary>
        /// Awake when the object is first active in the hierarchy (even if the script is
        /// disabled), then OnEnable/OnDisable whenever "enabled and active" changes.
        /// </summary>
        internal void RefreshState()
        {
            if (destroyed) return;
            GameObject go = gameObject;
            bool active = !go.loading && go.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Engine.CallMethod(this, "Awake", null);
                if (destroyed) return;
                active = go.activeInHierarchy;
            }
            bool shouldEnable = active && enabledField;
            if (shouldEnable && !onEnabled)
            {
                onEnabled = true;
                Engine.CallMethod(this, "OnEnable", null);
            }
            else if (!shouldEnable && onEnabled)
            {
                onEnabled = false;
                Engine.CallMethod(this, "OnDisable", null);
            }
        }

        #region Coroutines
        /// <summary>
        /// Runs the routine at once up to its first yield; as in the engine it cannot start on an
        /// inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
        #endregion

        #region Invoke
        // Invoke runs by scaled time and keeps going while the object is inactive, as in the engine.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, time = Time.time + time });
        }
        #endregion
    }
}
