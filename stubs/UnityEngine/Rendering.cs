// Stand-in for the engine's rendering types, state only (nothing is drawn): Renderer, Material, Shader, textures, GL, Gizmos.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		// this renderer's own material (a clone's renderer makes its own)
		public Material material { get { return Material.Own(ref mat, this); } }
		internal bool seen;
		// after LateUpdate: a renderer whose position an enabled camera saw last frame and sees no more gets OnBecameInvisible
		internal static void CheckVisibility()
		{
			List<GameObject> live = Engine.scene.Where(g => g.live).ToList();
			Camera[] cams = Engine.Cameras();
			foreach (Renderer r in live.SelectMany(g => g.GetComponents<Renderer>()))
			{
				bool was = r.seen;
				r.seen = cams.Any(c => { Vector3 v = c.WorldToViewportPoint(r.transform.position); return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1; });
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
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader;
		public Material() : this(new Shader()) { }
		/// <summary>
		/// The shader source is ignored and a blank Shader made, while Unity built the shader from
		/// that text.
		/// </summary>
		public Material(string shaderSource) : this(new Shader()) { }
		public Material(Shader shader) { this.shader = shader; name = "Material"; }
		Material(Material source) { shader = source.shader; name = source.name; colors = new Dictionary<string, Color>(source.colors); textures = new Dictionary<string, Texture>(source.textures); }
		// the owner's own material: made at the first get, copied while it is another's (a clone's part shares the original's); one set from outside is kept
		internal static Material Own(ref Material m, object owner)
		{
			if (m == null || m.owner != null && !ReferenceEquals(m.owner, owner)) { m = m == null ? new Material() : new Material(m); m.owner = owner; }
			return m;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public int passCount { get { return 1; } }
		public void SetColor(string n, Color c) { colors[n] = c; }
		public Color GetColor(string n) { Color c; return colors.TryGetValue(n, out c) ? c : Color.white; }
		public void SetTexture(string n, Texture t) { textures[n] = t; }
		public Texture GetTexture(string n) { Texture t; return textures.TryGetValue(n, out t) ? t : null; }
		public bool SetPass(int pass) { return true; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always true in this stub, where Unity reports false for a shader the hardware cannot
		/// run.
		/// </summary>
		public bool isSupported { get { return true; } }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class RenderTexture : Texture
	{
		public bool isPowerOfTwo;
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		/// <summary>
		/// Always makes a new texture, and ReleaseTemporary does nothing, where Unity reuses
		/// released temporaries from a pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
		public static void ReleaseTemporary(RenderTexture t) { }
		public void SetGlobalShaderProperty(string propertyName) { }
	}

	public static class GL
	{
		public const int QUADS = 7;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Vertex(Vector3 v) { }
		public static void TexCoord2(float x, float y) { }
		public static void MultiTexCoord2(int unit, float x, float y) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
