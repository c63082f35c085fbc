// Stand-in for the Unity engine (part: Coroutine and the yield instructions).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;

        // What the routine yielded last, and when: a routine resumes at the earliest in the frame
        // after the one it yielded in.
        internal object waitFor;
        internal int frame;
        internal float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Whether the thing yielded is over (yields run after Update; end-of-frame ones separately).
        internal bool Ready
        {
            get
            {
                if (frame >= Time.frameCount) return false;
                if (waitFor is WaitForSeconds) return Time.time >= resumeTime;
                Coroutine inner = waitFor as Coroutine;
                if (inner != null) return inner.done;
                WWW www = waitFor as WWW;
                if (www != null) return www.isDone;
                AsyncOperation op = waitFor as AsyncOperation;
                if (op != null) return op.isDone;
                return !(waitFor is WaitForEndOfFrame);
            }
        }
    }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
