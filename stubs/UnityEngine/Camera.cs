// Stand-in for the engine's Camera, Light and Screen, state only (nothing is drawn).
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, depth, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
		public bool orthographic;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		bool customProjection;
		Matrix4x4 projection;
		// the enabled camera on an active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera))) { Camera c = (Camera)o; if (c.enabled && c.CompareTag("MainCamera")) return c; }
				return null;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Matrix4x4 projectionMatrix
		{
			get { return customProjection ? projection : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
			set { projection = value; customProjection = true; }
		}
		public void ResetProjectionMatrix() { customProjection = false; }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographic ? orthographicSize : l.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(l.x / (h * aspect) / 2 + 0.5f, l.y / h / 2 + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour
	{
		public static int pixelLightCount = 4;
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1, range = 10, spotAngle = 30;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool fullScreen = true, showCursor = true, lockCursor;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
}
