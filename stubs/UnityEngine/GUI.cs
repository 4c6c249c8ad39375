// Stand-in for the engine's GUI elements, state only (nothing is drawn): texts keep their text, textures their colour.
namespace UnityEngine
{
	public class GUIElement : Behaviour { }

	public class GUILayer : Behaviour
	{
		// the element under the clicking mouse, as the player sets it
		public GUIElement HitTest(Vector3 screenPosition) { return Engine.hoverElement; }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		Material mat;
		// a default material is this text's own (a clone makes its own); a material set from outside is kept as given
		public Material material { get { return Material.Own(ref mat, this); } set { mat = value; } }
	}

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
