// Part of the stand-in for the engine: the player-facing driver (scenes, frames, life cycle, messages, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameTime = 1f / 30f;
		/// <summary>
		/// Application.platform reads this value: the PLAYER_PLATFORM variable if it names a
		/// member, otherwise OSXPlayer. It is never the machine actually running, which is what
		/// Unity reports.
		/// </summary>
		public static RuntimePlatform platform = Enum.TryParse(Environment.GetEnvironmentVariable("PLAYER_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.OSXPlayer;
		public static Action<string> logHandler;
		public static Action<Animation> animationStarted;	// told of each Animation.Play that starts a clip
		public static bool hasQuit;
		internal static GUIElement hoverElement;

		internal struct Invocation { public MonoBehaviour target; public string method; public float time; }
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static bool inFrame;
		internal static string pendingLevel;
		static int building;
		static GameObject hover;

		internal static void Log(string s) { if (logHandler != null) logHandler(s); else Console.Error.WriteLine(s); }
		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Log(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " " + at : ""));
		}

		// scenes
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void LoadScene(string name)
		{
			pendingLevel = null;
			if (!scenes.TryGetValue(name, out Action build)) { Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject go in scene.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			Build(build);
		}
		internal static void Build(Action build)
		{
			building++;
			try { build(); } catch (Exception e) { LogException(e); }
			finally { building--; }
			if (building == 0) foreach (GameObject go in scene.ToArray()) Wake(go);
		}
		public static void MakePrefab(GameObject go) { go.inScene = false; scene.Remove(go); foreach (Transform t in go.transform) MakePrefab(t.gameObject); }
		public static IEnumerable<GameObject> Objects() { return scene.Where(g => !g.destroyed).ToArray(); }
		public static GameObject Find(string nameOrPath) { return Objects().FirstOrDefault(g => Matches(g, nameOrPath)); }
		internal static bool Matches(GameObject g, string name)
		{
			if (!name.Contains("/")) return g.name == name;
			string path = g.name;
			for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			return name.StartsWith("/") ? path == name.Substring(1) : path == name || path.EndsWith("/" + name);
		}
		public static void Reset()
		{
			foreach (GameObject go in scene) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			scene.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear();
			Physics.ignored.Clear(); Physics.touching.Clear();
			Time.time = Time.deltaTime = Time.smoothDeltaTime = Time.realtimeSinceStartup = 0; Time.frameCount = 0; Time.timeScale = 1;
			Input.Clear(); Input.mousePosition = Vector3.zero;
			hover = null; hoverElement = null; hasQuit = false; pendingLevel = null; inFrame = false; building = 0;
			PlayerPrefs.Load();
		}

		// frames
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / frameTime - 1e-4); n > 0 && !hasQuit; n--) Frame();
		}
		public static void Frame() { Frame(null); }
		static void Frame(string mouseMessage)
		{
			inFrame = true;
			Time.frameCount++;
			Time.realtimeSinceStartup += frameTime;
			// Every frame advances real time by exactly frameTime, so deltaTime changes only with
			// timeScale, whereas Unity's follows the measured length of each frame.
			Time.deltaTime = frameTime * Time.timeScale;
			Time.smoothDeltaTime = Time.frameCount == 1 ? Time.deltaTime : Time.smoothDeltaTime * 0.8f + Time.deltaTime * 0.2f;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Scripts()) if (Runs(b) && !b.started) { b.started = true; Call(b, "Start", null, false); }
			if (hover != null && hover.live)
			{
				if (mouseMessage != null) Send(hover, mouseMessage, null, false, SendMessageOptions.DontRequireReceiver, false);
				if (mouseMessage != "OnMouseExit") Send(hover, "OnMouseOver", null, false, SendMessageOptions.DontRequireReceiver, false);
			}
			// FixedUpdate and the physics step run exactly once per frame on the scaled frame
			// delta, whereas Unity runs them zero or more times per frame on a fixed timestep.
			Each("FixedUpdate");
			Resume(Coroutine.Wait.Fixed);
			try { Physics.Step(Time.deltaTime); } catch (Exception e) { LogException(e); }
			Each("Update");
			foreach (Invocation i in invokes.Where(i => Time.time >= i.time).ToList())
			{
				invokes.Remove(i);
				if (i.target != null && i.target.owner.live && !Call(i.target, i.method, null, false)) Log("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
			Resume(Coroutine.Wait.Frame);
			Each("LateUpdate");
			Renderer.CheckVisibility();
			Render();
			Resume(Coroutine.Wait.EndOfFrame);
			// Timed destroys take effect here, after rendering and the end-of-frame coroutines,
			// whereas Unity carries out pending destruction after the update loop and before
			// rendering.
			foreach (var d in destroys.Where(d => Time.time >= d.Value).ToList()) { destroys.Remove(d); DestroyNow(d.Key); }
			inFrame = false;
			if (pendingLevel != null) LoadScene(pendingLevel);
		}
		// Each enabled camera renders (nothing is drawn): its object's scripts get OnPostRender, then
		// OnRenderImage(source, destination), the source a temporary texture of the screen's size and
		// the destination the camera's target texture (null: the screen).
		static void Render()
		{
			foreach (Camera cam in Cameras())
				foreach (MonoBehaviour b in cam.owner.components.OfType<MonoBehaviour>().Where(Runs).ToList())
				{
					Call(b, "OnPostRender", null, false);
					MethodInfo m = b.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					try { m?.Invoke(b, new object[] { RenderTexture.GetTemporary(Screen.width, Screen.height, 0), cam.targetTexture }); }
					catch (Exception e) { LogException(e); }
				}
		}
		// the enabled cameras on active objects
		internal static Camera[] Cameras() { return scene.Where(g => g.live).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
		static IEnumerable<MonoBehaviour> Scripts() { return scene.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }
		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.isEnabled && b.owner.live; }
		static void Each(string message) { foreach (MonoBehaviour b in Scripts()) if (Runs(b) && b.started) Call(b, message, null, false); }
		static void Resume(Coroutine.Wait phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.owner.live) c.done = true;
				else if (c.Ready(phase)) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		// life cycle
		internal static void Wake(GameObject go)
		{
			if (building > 0 || !go.live) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (b.destroyed) continue;
				if (!b.awoken) { b.awoken = true; Call(b, "Awake", null, false); }
				if (!go.live) return;
				if (b.isEnabled && !b.onEnabled && !b.destroyed) { b.onEnabled = true; Call(b, "OnEnable", null, false); }
			}
		}
		internal static void WakeTree(GameObject go) { Wake(go); foreach (Transform t in go.transform) WakeTree(t.gameObject); }
		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeFlag == value) return;
			go.activeFlag = value;
			if (!go.inScene || go.destroyed) return;
			if (value) { Wake(go); return; }
			Disable(go);
			foreach (Coroutine c in coroutines) if (c.owner.owner == go) c.done = true;
		}
		static void Disable(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", null, false); }
		}
		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.isEnabled == value) return;
			b.isEnabled = value;
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || !m.awoken || !m.owner.live || building > 0 && value) return;
			if (value && !m.onEnabled) { m.onEnabled = true; Call(m, "OnEnable", null, false); }
			else if (!value && m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable", null, false); }
		}
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Log("AddComponent: " + type + " can't be added."); return null; }
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(r.m_Type0) == null && !r.m_Type0.IsAbstract) AddComponent(go, r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			Wake(go);
			return c;
		}
		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all) if (g.live) Disable(g);
				foreach (GameObject g in all)
					foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
						if (b.awoken && !b.destroyed) { b.awoken = false; Call(b, "OnDestroy", null, false); }
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
				foreach (GameObject g in all) { scene.Remove(g); g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			}
			else if (o is Transform) Log("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", null, false); }
				if (b != null && b.awoken) Call(b, "OnDestroy", null, false);
				c.owner.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
			foreach (Coroutine c in coroutines) if (c.owner.destroyed) c.done = true;
		}
		static void Collect(GameObject go, List<GameObject> all) { all.Add(go); foreach (Transform t in go.transform.children) Collect(t.gameObject, all); }

		// messages
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo[] ms)) return ms;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters && !l.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
			return methods[(type, name)] = l.ToArray();
		}
		static bool Fits(MethodInfo m, object arg, bool hasArg)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (!hasArg) return ps.Length == 0;
			if (ps.Length == 0) return false;
			Type t = ps[0].ParameterType;
			return arg == null ? !t.IsValueType : t.IsInstanceOfType(arg);
		}
		// Calls the named method (any access, zero or one parameter) on a script; an IEnumerator result starts as a coroutine.
		internal static bool Call(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			MethodInfo[] ms = Methods(b.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = ms.FirstOrDefault(x => Fits(x, arg, hasArg)) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms[0];
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type t = m.GetParameters()[0].ParameterType;
				object v = hasArg ? arg : null;
				try { if (v != null && !t.IsInstanceOfType(v)) v = Convert.ChangeType(v, t); }
				catch (Exception) { Log("Failed to call function " + name + " of class " + b.GetType().Name + ": the argument doesn't fit."); return true; }
				args = new[] { v == null && t.IsValueType ? Activator.CreateInstance(t) : v };
			}
			try
			{
				object r = m.Invoke(b, args);
				if (r is IEnumerator e) StartCoroutine(b, e, null);
			}
			catch (Exception e) { LogException(e); }
			return true;
		}
		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options, bool broadcast)
		{
			if (go == null || !go.live) return;
			List<GameObject> targets = new List<GameObject>();
			if (broadcast) Collect(go, targets); else targets.Add(go);
			bool found = false;
			foreach (GameObject g in targets)
				if (g.live)
					foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
						if (!b.destroyed && Call(b, name, arg, hasArg)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver) Log("SendMessage " + name + " has no receiver!");
		}

		// coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!b.owner.live) { Log("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine { owner = b, routine = routine, name = name };
			coroutines.Add(c);
			c.Step();
			return c;
		}
		internal static Coroutine StartCoroutine(MonoBehaviour b, string method, object arg, bool hasArg)
		{
			MethodInfo[] ms = Methods(b.GetType(), method).Where(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType)).ToArray();
			MethodInfo m = ms.FirstOrDefault(x => Fits(x, arg, hasArg)) ?? ms.FirstOrDefault();
			if (m == null) { Log("Coroutine '" + method + "' couldn't be started!"); return null; }
			IEnumerator e;
			try { e = (IEnumerator)m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { hasArg ? arg : null }); }
			catch (Exception ex) { LogException(ex); return null; }
			return StartCoroutine(b, e, method);
		}

		// application
		internal static void Quit()
		{
			foreach (MonoBehaviour b in Scripts()) if (!b.destroyed) Call(b, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			// Quitting only sets this flag, which ends Run: objects stay and Frame can still be
			// called, whereas Unity's player exits.
			hasQuit = true;
		}
		public static void Pause(bool paused) { foreach (MonoBehaviour b in Scripts()) if (!b.destroyed) Call(b, "OnApplicationPause", paused, true); }

		// input
		static void Center() { Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }
		public static void MouseEnter(GameObject go)
		{
			hover = go;
			hoverElement = go == null ? null : go.GetComponent(typeof(GUIElement)) as GUIElement;
			Center();
			Frame("OnMouseEnter");
		}
		public static void MouseExit(GameObject go)
		{
			if (go != null) hover = go;
			Frame("OnMouseExit");
			hover = null; hoverElement = null;
		}
		public static void Click(GameObject go)
		{
			if (go != null) MouseEnter(go); else { hover = null; hoverElement = null; Center(); }
			Input.mouse[0] = Input.mouseDown[0] = true;
			Frame("OnMouseDown");
			Input.mouseDown[0] = Input.mouse[0] = false;
			Frame("OnMouseUp");
			if (go != null) MouseExit(go);
		}
		public static void Keys(params string[] keys)
		{
			foreach (string k in keys) { Input.held.Add(k.ToLowerInvariant()); Input.down.Add(k.ToLowerInvariant()); }
			Frame();
			Input.held.Clear(); Input.down.Clear();
			Frame();
		}
		public static void Type(string text) { Input.inputString = text; Frame(); Input.inputString = ""; }
	}
}
