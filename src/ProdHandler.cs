using UnityEngine;

/// <summary>
/// Handles when a player clicks on a prop 3 times in roughly 3 seconds
/// </summary>
public class ProdHandler : MonoBehaviour {

	/// <summary>
	/// The count of clicks landed recently, kept from going below zero by the decay step.
	/// </summary>
	private int prods = 0;
	private float timer = 0f;

	private void Update()
	{
		timer += Time.deltaTime;
		// Every 3 seconds one prod is dropped, so only clicks close together can reach three.
		if(timer > 3f)
		{
			timer = 0f;
			prods--;
			if(prods < 0){
				prods = 0;
			}
		}
		if(prods > 2)
		{
			prods = 0;
			CharacterManager.instance.PlayRandomProd();
		}
	}

	private void OnMouseDown()
	{
		if(StateManager.instance.State != States.DialogBox && StateManager.instance.State != States.Paused)
		{
			prods++;
			
			audio.Play();
		}
	}

}
