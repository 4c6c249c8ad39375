// Part of the stand-in for the engine: yield instructions and coroutines.
using System.Collections;

namespace UnityEngine
{
	public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate { }
	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Routine }
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal bool done;
		internal Wait wait;
		internal float until;
		internal int frame;
		internal Coroutine child;

		internal bool Ready(Wait phase)
		{
			switch (wait)
			{
				case Wait.Frame: return phase == Wait.Frame && Time.frameCount > frame;
				case Wait.Seconds: return phase == Wait.Frame && Time.frameCount > frame && Time.time >= until;
				case Wait.Fixed: return phase == Wait.Fixed && Time.frameCount > frame;
				case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
				default: return phase == Wait.Frame && child.done;
			}
		}

		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (System.Exception e) { Engine.LogException(e); more = false; }
			if (!more) { done = true; return; }
			object y = routine.Current;
			frame = Time.frameCount;
			wait = Wait.Frame;
			if (y is WaitForSeconds s) { wait = Wait.Seconds; until = Time.time + s.seconds; }
			else if (y is WaitForFixedUpdate) wait = Wait.Fixed;
			else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
			else if (y is Coroutine c) { child = c; wait = Wait.Routine; }
			else if (y is IEnumerator e) { child = Engine.StartCoroutine(owner, e, null); wait = child == null ? Wait.Frame : Wait.Routine; }
		}
	}
}
