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
		internal bool activeFlag = true, inScene = true;
		/// <summary>
		/// Any string can be set as a tag here, whereas Unity rejects a tag that is not defined in
		/// its tag list with an error.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { owner = this };
			components.Add(transform);
			Engine.scene.Add(this);
		}
		internal bool live { get { return activeFlag && inScene && !destroyed; } }
		public bool active { get { return activeFlag; } set { Engine.SetActive(this, value); } }
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform t in transform) t.gameObject.SetActiveRecursively(state);
		}
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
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
			Debug.Log("AddComponent: the class named " + className + " could not be found.");
			return null;
		}
		/// <summary>
		/// This does nothing here, whereas Unity poses the object and its children as the clip
		/// would at that time.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time) { }
		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string m) { Engine.Send(this, m, null, false, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string m, object v) { Engine.Send(this, m, v, true, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string m, SendMessageOptions o) { Engine.Send(this, m, null, false, o, false); }
		public void BroadcastMessage(string m) { Engine.Send(this, m, null, false, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string m, object v) { Engine.Send(this, m, v, true, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string m, SendMessageOptions o) { Engine.Send(this, m, null, false, o, true); }

		public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.live && Engine.Matches(g, name)); }
		/// <summary>
		/// An undefined tag simply finds nothing and gives null here, whereas Unity throws for a
		/// tag it doesn't define.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Engine.scene.FirstOrDefault(g => g.live && g.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}
}
