// Stand-in for the engine's animation types, state only (nothing moves): a state is playing for its clip's length on the scaled clock.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight = 1;
		public WrapMode wrapMode;
		float t, speedValue = 1, synced;
		public float length { get { return clip != null ? clip.length : 0; } }
		// time runs on Time.time by speed while enabled; a clip that doesn't loop stops at its end
		void Sync()
		{
			if (enabled) { t += (Time.time - synced) * speedValue; if (wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever && (t >= length || t < 0)) enabled = false; }
			synced = Time.time;
		}
		public float time { get { Sync(); return t; } set { Sync(); t = value; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public float speed { get { return speedValue; } set { Sync(); speedValue = value; } }
		internal bool playing { get { Sync(); return enabled; } }
		internal void Begin() { t = speedValue < 0 ? length : 0; synced = Time.time; enabled = true; }
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true, animatePhysics;
		public WrapMode wrapMode;
		class StateList : List<AnimationState> { internal Animation owner; }
		StateList list;
		// the states belong to this component; a clone that shares the list copies it first
		StateList States()
		{
			if (list == null || list.owner != this) { StateList l = new StateList { owner = this }; if (list != null) foreach (AnimationState s in list) l.Add(s.Copy()); list = l; }
			return list;
		}
		public AnimationState this[string name] { get { foreach (AnimationState s in States()) if (s.name == name) return s; return null; } }
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			States().Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode });
		}
		public void RemoveClip(string name) { AnimationState s = this[name]; if (s != null) States().Remove(s); }
		public int GetClipCount() { return States().Count; }
		public bool isPlaying { get { foreach (AnimationState s in States()) if (s.playing) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }
		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			if (clip == null) return false;
			if (this[clip.name] == null || this[clip.name].clip != clip) AddClip(clip, clip.name);
			return Play(clip.name, mode);
		}
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			Stop(); s.Begin(); return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in States()) s.enabled = false; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }
		public void Rewind() { foreach (AnimationState s in States()) s.time = 0; }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(States()).GetEnumerator(); }
	}
}
