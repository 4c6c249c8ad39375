// Stand-in for the engine's Camera, Light and Screen, state only (nothing is drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, depth;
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
		float aspect { get { return (float)Screen.width / Screen.height; } }
		public Matrix4x4 projectionMatrix
		{
			get { return customProjection ? projection : Matrix4x4.Perspective(fieldOfView, aspect, 0.3f, 1000); }
			set { projection = value; customProjection = true; }
		}
		public void ResetProjectionMatrix() { customProjection = false; }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		internal Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = l.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(l.x / (h * aspect) / 2 + 0.5f, l.y / h / 2 + 0.5f, l.z);
		}
	}

	public class Light : Behaviour
	{
		public static int pixelLightCount = 4;
		public Color color = Color.white;
	}

	public static class Screen
	{
		/// <summary>
		/// Both are fixed at 1024×768 and can be assigned here, whereas Unity's are read-only and
		/// report the real window size.
		/// </summary>
		public static int width = 1024, height = 768;
		public static bool fullScreen = true;
	}
}
