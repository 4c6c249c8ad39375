using UnityEngine;

public class LoadSceneAfterPauseOrClick : MonoBehaviour {
	
	public float timeToWait = 2;
	public string levelToLoad;
	public bool overridePauseWithClick = true;
	
	float counter;
	
	void Start() {
		
		counter = timeToWait;
		
	}
	
	void Update() {
		
		counter -= Time.deltaTime;
		
		// Either a click (when overridePauseWithClick is set) or the timer running out triggers the
		// load, and it fires again on every frame until the scene changes.
		if((overridePauseWithClick && Input.GetMouseButtonDown(0)) || counter <= 0) {
			Debug.Log("Loading scene:" + levelToLoad);
			Application.LoadLevel(levelToLoad);
		}
	}
	
	
}
