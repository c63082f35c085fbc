// Stand-in for iTween: MoveTo and RotateTo move or turn an object over "time" seconds of game
// time with the given ease, then send "oncomplete" to the object. Keys read: x, y, z, islocal,
// time, easetype, path, movetopath, oncomplete. A new move (or turn) on an object replaces the one
// running there; a move and a turn run side by side.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutCubic, easeOutElastic }

	// One running MoveTo or RotateTo.
	class Motion
	{
		public Hashtable args;
		public bool rotate;
		public bool isLocal;
		public float time;
		public float elapsed;
		public EaseType ease;
		public bool started;
		public Vector3 from, to;
		public Vector3[] path;
	}

	Motion mMove, mRotate;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target).mMove = NewMotion(args, false);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target).mRotate = NewMotion(args, true);
	}

	/// <summary>
	/// Ends every tween on the object where it stands, without oncomplete.
	/// </summary>
	public static void Stop(GameObject target)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null) return;
		tween.mMove = null;
		tween.mRotate = null;
	}

	static iTween Launch(GameObject target)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null) tween = target.AddComponent<iTween>();
		return tween;
	}

	static Motion NewMotion(Hashtable args, bool rotate)
	{
		return new Motion {
			args = args,
			rotate = rotate,
			isLocal = args.Contains("islocal") && (bool)args["islocal"],
			time = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1f,
			ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutCubic
		};
	}

	Vector3 Get(Motion m)
	{
		if (m.rotate) return m.isLocal ? transform.localEulerAngles : transform.eulerAngles;
		return m.isLocal ? transform.localPosition : transform.position;
	}

	void Set(Motion m, Vector3 value)
	{
		if (m.rotate)
		{
			if (m.isLocal) transform.localEulerAngles = value;
			else transform.eulerAngles = value;
		}
		else if (m.isLocal) transform.localPosition = value;
		else transform.position = value;
	}

	// The start values are taken on the first frame, when the object is where the caller left it.
	void Begin(Motion m)
	{
		m.started = true;
		m.from = Get(m);
		m.to = new Vector3(Axis(m, "x", m.from.x), Axis(m, "y", m.from.y), Axis(m, "z", m.from.z));
		if (m.rotate)
		{
			// Turn the short way round, as angles wrap at 360.
			m.to = new Vector3(m.from.x + DeltaAngle(m.from.x, m.to.x), m.from.y + DeltaAngle(m.from.y, m.to.y), m.from.z + DeltaAngle(m.from.z, m.to.z));
		}
		if (m.args.Contains("path"))
		{
			// With movetopath false the path starts where the object already is.
			m.path = (Vector3[])((Vector3[])m.args["path"]).Clone();
			if (m.args.Contains("movetopath") && !(bool)m.args["movetopath"]) m.path[0] = m.from;
		}
	}

	static float Axis(Motion m, string key, float current)
	{
		return m.args.Contains(key) ? System.Convert.ToSingle(m.args[key]) : current;
	}

	static float DeltaAngle(float from, float to)
	{
		float delta = (to - from) % 360f;
		if (delta > 180f) delta -= 360f;
		if (delta < -180f) delta += 360f;
		return delta;
	}

	void Update()
	{
		Motion move = mMove, rotate = mRotate;
		bool moveDone = move != null && Step(move);
		bool rotateDone = rotate != null && Step(rotate);
		// An oncomplete handler may start a new tween here, which must not be cleared afterwards.
		if (moveDone && mMove == move) mMove = null;
		if (rotateDone && mRotate == rotate) mRotate = null;
		if (moveDone) Complete(move);
		if (rotateDone) Complete(rotate);
	}

	// Advances the motion; true once it has arrived.
	bool Step(Motion m)
	{
		if (!m.started) Begin(m);
		m.elapsed += Time.deltaTime;
		float t = m.time > 0f ? Mathf.Clamp01(m.elapsed / m.time) : 1f;
		float eased = Ease(m.ease, t);
		Set(m, m.path != null ? PathPoint(m.path, eased) : m.from + (m.to - m.from) * eased);
		return t >= 1f;
	}

	void Complete(Motion m)
	{
		if (m.args.Contains("oncomplete"))
		{
			gameObject.SendMessage((string)m.args["oncomplete"], SendMessageOptions.DontRequireReceiver);
		}
	}

	// Straight lines from point to point, each taking an equal share of the time.
	static Vector3 PathPoint(Vector3[] path, float t)
	{
		int segments = path.Length - 1;
		if (segments < 1) return path[0];
		float scaled = Mathf.Clamp01(t) * segments;
		int index = System.Math.Min((int)scaled, segments - 1);
		return path[index] + (path[index + 1] - path[index]) * (scaled - index);
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeOutElastic:
				// Overshoots and settles, ending exactly on the target.
				if (t <= 0f || t >= 1f) return t;
				return (float)(System.Math.Pow(2, -10 * t) * System.Math.Sin((t * 10 - 0.75) * (2 * System.Math.PI / 3)) + 1);
			default:
				// easeOutCubic, also used when no easetype is given.
				float u = t - 1f;
				return u * u * u + 1f;
		}
	}
}
