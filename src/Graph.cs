/*
 * Draws the saved scores as a filled area graph over the view of the camera it sits on. Start runs
 * once as a coroutine. It reads every saved score and date for the current game from PlayerPrefs,
 * sorts them from lowest to highest, scales each against the best, and then sets setup. If no
 * scores exist, it shows an alert for five seconds and stops. OnPostRender does nothing until
 * setup is true, then draws one band of smoothed quads for each pair of neighbouring points.
 */
using UnityEngine;
using System.Collections;

public class Graph : MonoBehaviour {

	public Material material;
	
	string gameNamePrefix;
	public GraphPopup graphPopupPrefab;
	public GUITexture graphDisplay;	
	public Transform personalBestLine;
	public Vector3 vertexScale;	
	public GameObject blankGraphAlert;
	
	int smoothing = 5; // number of vertices between items 
	int maxDisplayed;
	
	float[] percentages;
	
	float timer;
	
	bool setup = false;
	bool rendered = false;
	
	IEnumerator Start()
	{
		do
		{
			gameNamePrefix = GameNameManager.instance.gameName;
			maxDisplayed = HighscoreManager.instance.numberOfSavedScores;
			blankGraphAlert.SetActiveRecursively(false);
			// With no saved scores an alert shows for 5 seconds and nothing is drawn.
			if (HighscoreManager.instance.NumberOfScores(gameNamePrefix) == 0)
			{
				blankGraphAlert.SetActiveRecursively(true);
				yield return new WaitForSeconds(5f);
				blankGraphAlert.SetActiveRecursively(false);
				yield break;
			}
			
			ArrayList sorted = new ArrayList();
			
			int scoreCount = HighscoreManager.instance.NumberOfScores(gameNamePrefix);
			for (int i = 0; i < scoreCount; i ++)
			{
				int score = PlayerPrefs.GetInt (gameNamePrefix + "Score" + i);
				// Dates are stored with ToShortDateString and read back with Parse, so both use the current
				// culture's format.
				System.DateTime date = System.DateTime.Parse (PlayerPrefs.GetString (gameNamePrefix + "Date" + i));

				// Insertion sorting, lowest first, so the last entry is the best score
				int at = 0;
				// Strict > puts a new score ahead of any equal one; inserting 50 into [20, 50,
				// 100] stops at index 1.
				while (at < sorted.Count && score > (int)((object[])sorted[at])[0])
					at++;
				sorted.Insert(at, new object[]{score, date});
			}
			
			percentages = new float[sorted.Count];
			// Index 0, the lowest score, is pinned to 0 rather than divided; the others are
			// fractions of the best, so scores 20, 50 and 100 give 0, 0.5 and 1.
			percentages[0] = 0;
			for (int i = 1; i < sorted.Count; i ++)
			{
				percentages[i] = (int)((object[])sorted[i])[0] / (float)(int)((object[])sorted[sorted.Count - 1])[0];
			}
			setup = true;
		}
		while (false);
	}
	
	void OnPostRender()
	{
		if (setup == false)
			return;
			
		// Horizontal spacing in the 0 to 1 ortho space: with 4 scores and maxDisplayed 10 it is
		// 1/3, placing points at x 0, 1/3, 2/3 and 1. The Max with 1 keeps a single score from
		// dividing by zero.
		float divisor = 1f / Mathf.Max(1, Mathf.Min(maxDisplayed - 1, percentages.Length - 1));
		
		material.SetPass(0); // set the first pass of the shader

		GL.PushMatrix();
		GL.LoadOrtho();
		
		GL.Begin( GL.QUADS );
		
		for (int i = 0; i < percentages.Length - 1 && i < maxDisplayed; i ++)
		{
			Vector3 start = new Vector3(i * divisor, percentages[i], 1);
			Vector3 end = new Vector3((i + 1) * divisor, percentages[i + 1], 1);
			
			// The base sits at y -0.1, below the bottom edge of the ortho view, so the fill
			// reaches past the bottom of the screen.
			Vector3 bottomStart = new Vector3(i * divisor, -0.1f, 1);
			Vector3 bottomEnd = new Vector3((i + 1) * divisor, -0.1f, 1);

			// Splits each segment into smoothing sub-quads; their vertices run top-left,
			// top-right, bottom-right, bottom-left, and each spans the full texture width.
			for (int j = 0; j < smoothing; j ++)
			{
				GL.TexCoord2( 0f, 1f);
    			GL.Vertex( TopInterpolation(start, end, (float)(j) / (float)smoothing));
    			GL.TexCoord2( 1f, 1f);
    			GL.Vertex( TopInterpolation(start, end, (float)(j + 1) / (float)smoothing));
    			GL.TexCoord2( 1f, 0f);
    			GL.Vertex( BottomInterpolation(bottomStart, bottomEnd, (float)(j + 1) / (float)smoothing));
   				GL.TexCoord2( 0f, 0f);
    			GL.Vertex( BottomInterpolation(bottomStart, bottomEnd, (float)(j) / (float)smoothing));
			}

		}
        
        GL.End();
		GL.PopMatrix();
		rendered = true;
	}

	Vector3 TopInterpolation(Vector3 start, Vector3 end, float t)
	{
		return new Vector3(Mathf.Lerp(start.x, end.x, t), Mathfx.Hermite(start.y, end.y, t), Mathf.Lerp(start.z, end.z, t));
	}

	Vector3 BottomInterpolation(Vector3 start, Vector3 end, float t)
	{
		return new Vector3(Mathf.Lerp(start.x, end.x, t), Mathf.Lerp(start.y, end.y, t), Mathf.Lerp(start.z, end.z, t));
	}
}
