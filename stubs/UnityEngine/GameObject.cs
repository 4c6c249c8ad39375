// Part of the stand-in for the engine: GameObject (name, tag, activeness, components, messages, finding).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, inScene = true, keep;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; }
		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { owner = this };
			components.Add(transform);
			Engine.scene.Add(this);
		}
		internal bool live { get { return activeFlag && inScene && !destroyed; } }
		public bool active { get { return activeFlag; } set { Engine.SetActive(this, value); } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform t in transform) t.gameObject.SetActiveRecursively(state);
		}
		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types) if (t.Name == className && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
			}
			Debug.LogError("AddComponent: the class named " + className + " could not be found.");
			return null;
		}
		public void SampleAnimation(AnimationClip clip, float time) { }
		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string m) { Engine.Send(this, m, null, false, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string m, object v) { Engine.Send(this, m, v, true, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string m, SendMessageOptions o) { Engine.Send(this, m, null, false, o, false); }
		public void SendMessage(string m, object v, SendMessageOptions o) { Engine.Send(this, m, v, true, o, false); }
		public void BroadcastMessage(string m) { Engine.Send(this, m, null, false, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string m, object v) { Engine.Send(this, m, v, true, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string m, SendMessageOptions o) { Engine.Send(this, m, null, false, o, true); }
		public void BroadcastMessage(string m, object v, SendMessageOptions o) { Engine.Send(this, m, v, true, o, true); }

		public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.live && Engine.Matches(g, name)); }
		public static GameObject FindWithTag(string tag) { return Engine.scene.FirstOrDefault(g => g.live && g.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.scene.Where(g => g.live && g.tag == tag).ToArray(); }
	}
}
