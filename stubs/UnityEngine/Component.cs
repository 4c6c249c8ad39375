// Part of the stand-in for the engine: Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner?.transform; } }
		public Rigidbody rigidbody { get { return owner?.rigidbody; } }
		public Collider collider { get { return owner?.collider; } }
		public Camera camera { get { return owner?.GetComponent<Camera>(); } }
		public Light light { get { return owner?.GetComponent<Light>(); } }
		public Animation animation { get { return owner?.GetComponent<Animation>(); } }
		public Renderer renderer { get { return owner?.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return owner?.audio; } }
		public GUIText guiText { get { return owner?.guiText; } }
		public ParticleEmitter particleEmitter { get { return owner?.GetComponent<ParticleEmitter>(); } }
		public override string name { get { return owner?.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		/// <summary>
		/// This only compares strings, whereas Unity also reports an error when the tag is not
		/// defined.
		/// </summary>
		public bool CompareTag(string t) { return owner.tag == t; }
		public void SendMessage(string m) { owner.SendMessage(m); }
		public void SendMessage(string m, object v) { owner.SendMessage(m, v); }
		public void BroadcastMessage(string m) { owner.BroadcastMessage(m); }
		public void BroadcastMessage(string m, object v) { owner.BroadcastMessage(m, v); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { Engine.SetEnabled(this, value); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;
		public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Invocation { target = this, method = method, time = Time.time + time }); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string method) { return Engine.StartCoroutine(this, method, null, false); }
		public Coroutine StartCoroutine(string method, object value) { return Engine.StartCoroutine(this, method, value, true); }
		public void StopCoroutine(string method) { foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.name == method) c.done = true; }
	}
}
