// Stand-in for the engine's GUI elements, state only (nothing is drawn): texts keep their text, textures their colour.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return Engine.hoverElement == this; }
	}

	public class GUILayer : Behaviour
	{
		// the element under the clicking mouse, as the player sets it
		public GUIElement HitTest(Vector3 screenPosition) { return Engine.hoverElement; }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public float lineSpacing = 1, tabSize = 4;
		public int fontSize;
		public FontStyle fontStyle;
		Material mat;
		// a default material is this text's own (a clone makes its own); a material set from outside is kept as given
		public Material material
		{
			get { if (mat == null || (mat.owner != null && !ReferenceEquals(mat.owner, this))) { mat = mat == null ? new Material() : new Material(mat); mat.owner = this; } return mat; }
			set { mat = value; }
		}
	}

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float characterSize = 1, offsetZ, lineSpacing = 1, tabSize = 4;
		public int fontSize;
	}
}
