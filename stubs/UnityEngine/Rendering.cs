// Stand-in for the engine's rendering types, state only (nothing is drawn): Renderer, Material, Shader, textures, GL, Gizmos.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true, castShadows = true, receiveShadows = true;
		public Material sharedMaterial;
		public Material[] sharedMaterials { get { return sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		// the first get makes this renderer's own copy (a clone's renderer makes its own, as the owner differs)
		public Material material
		{
			get { if (sharedMaterial == null || !ReferenceEquals(sharedMaterial.owner, this)) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); sharedMaterial.owner = this; } return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public Material[] materials { get { return new[] { material }; } set { sharedMaterials = value; } }
		public bool isVisible { get { return enabled; } }
		internal bool seen;
		// after LateUpdate: a renderer whose position an enabled camera saw last frame and sees no more gets OnBecameInvisible
		internal static void CheckVisibility()
		{
			List<GameObject> live = Engine.scene.Where(g => g.live).ToList();
			Camera[] cams = live.SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
			foreach (Renderer r in live.SelectMany(g => g.GetComponents<Renderer>()))
			{
				bool was = r.seen;
				r.seen = r.enabled && cams.Any(c => { Vector3 v = c.WorldToViewportPoint(r.transform.position); return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1; });
				if (was && !r.seen) Engine.Send(r.owner, "OnBecameInvisible", null, false, SendMessageOptions.DontRequireReceiver, false);
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class Material : Object
	{
		internal object owner;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader;
		public Material() : this(new Shader()) { }
		public Material(string shaderSource) : this(new Shader()) { }
		public Material(Shader shader) { this.shader = shader; name = "Material"; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats); textures = new Dictionary<string, Texture>(source.textures);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public int passCount { get { return 1; } }
		public void SetColor(string n, Color c) { colors[n] = c; }
		public Color GetColor(string n) { Color c; return colors.TryGetValue(n, out c) ? c : Color.white; }
		public void SetFloat(string n, float f) { floats[n] = f; }
		public float GetFloat(string n) { float f; return floats.TryGetValue(n, out f) ? f : 0; }
		public void SetTexture(string n, Texture t) { textures[n] = t; }
		public Texture GetTexture(string n) { Texture t; return textures.TryGetValue(n, out t) ? t : null; }
		public bool HasProperty(string n) { return true; }
		public bool SetPass(int pass) { return true; }
	}

	public class Shader : Object
	{
		public bool isSupported { get { return true; } }
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class RenderTexture : Texture
	{
		public int depth;
		public bool isPowerOfTwo;
		bool created;
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
		public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0); }
		public static void ReleaseTemporary(RenderTexture t) { }
		public bool Create() { return created = true; }
		public void Release() { created = false; }
		public bool IsCreated() { return created; }
		public void SetGlobalShaderProperty(string propertyName) { }
	}

	public static class GL
	{
		public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Vertex(Vector3 v) { }
		public static void TexCoord2(float x, float y) { }
		public static void MultiTexCoord2(int unit, float x, float y) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void LoadIdentity() { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public static class Gizmos
	{
		public static Color color = UnityEngine.Color.white;
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
