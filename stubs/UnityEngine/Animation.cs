// Stand-in for the engine's animation types, state only (nothing moves): a state is playing for its clip's length on the scaled clock.
using System.Collections;

namespace UnityEngine
{
	public enum PlayMode { StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal Animation owner;
		bool enabled;
		float t, speedValue = 1, synced;
		// time runs on Time.time by speed while enabled; the state stops at its clip's end
		void Sync()
		{
			if (enabled) { t += (Time.time - synced) * speedValue; if (t >= clip.length || t < 0) enabled = false; }
			synced = Time.time;
		}
		public float speed { get { return speedValue; } set { Sync(); speedValue = value; } }
		internal bool playing { get { Sync(); return enabled; } }
		internal void Begin() { t = speedValue < 0 ? clip.length : 0; synced = Time.time; enabled = true; }
		internal AnimationState Copy(Animation a) { AnimationState s = (AnimationState)MemberwiseClone(); s.owner = a; return s; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		AnimationState state;
		// the state of the clip played last belongs to this component; a clone that shares it copies it first
		AnimationState State() { if (state != null && state.owner != this) state = state.Copy(this); return state; }
		public bool isPlaying { get { return State() != null && state.playing; } }
		public bool Play()
		{
			if (clip == null) return false;
			if (State() == null || state.clip != clip) state = new AnimationState { clip = clip, owner = this };
			state.Begin();
			Engine.animationStarted?.Invoke(this);
			return true;
		}
		// only the clip is added (under its name)
		public bool Play(string name, PlayMode mode) { return clip != null && clip.name == name && Play(); }
		public IEnumerator GetEnumerator() { return (State() == null ? new AnimationState[0] : new[] { state }).GetEnumerator(); }
	}
}
