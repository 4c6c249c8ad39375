// A small replacement for an outside script the project used: full-screen passes for image effects (nothing is drawn here).
using UnityEngine;

public class ImageEffects {
	public static void Blit(RenderTexture source, RenderTexture dest) {
		RenderTexture.active = dest;
		source.SetGlobalShaderProperty("__RenderTex");
		GL.PushMatrix();
		GL.LoadOrtho();
		DrawGrid(1, 1);
		GL.PopMatrix();
	}

	// a screen-filling grid of xSize by ySize quads
	public static void DrawGrid(int xSize, int ySize) {
		GL.Begin(GL.QUADS);
		for (int y = 0; y < ySize; y++)
			for (int x = 0; x < xSize; x++) {
				float x0 = (float)x / xSize, x1 = (float)(x + 1) / xSize, y0 = (float)y / ySize, y1 = (float)(y + 1) / ySize;
				GL.TexCoord2(x0, y0); GL.Vertex3(x0, y0, 0.1f);
				GL.TexCoord2(x1, y0); GL.Vertex3(x1, y0, 0.1f);
				GL.TexCoord2(x1, y1); GL.Vertex3(x1, y1, 0.1f);
				GL.TexCoord2(x0, y1); GL.Vertex3(x0, y1, 0.1f);
			}
		GL.End();
	}
}
