/*
 * Spawns shark fins at random intervals, each offset randomly along z and in scale and destroyed
 * once its x reaches -300 or less, and keeps the live count in fins. Typing sharkysnark adds a fin
 * while fewer than ten exist, and otherwise plays yayCrumb.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class Shark : MonoBehaviour
{
	public Transform sharkFinPrefab;
	
	public Range initialDelay = new Range(100, 1000);
	public Range frequency = new Range(600, 1000);
	
	public AudioCrumb crumb;
	public AudioCrumb yayCrumb;
	
	int fins = 0;
	
	IEnumerator Start()
	{
		//initial random delay	

		yield return new WaitForSeconds(initialDelay.random);
		
		// Waiting on each fin until it is destroyed keeps scheduled fins one at a time, though
		// cheat fins add more.
		yield return StartCoroutine("SharkFin");
		
		//repeat
		while (true)
		{
			yield return new WaitForSeconds(frequency.random);
			yield return StartCoroutine("SharkFin");
		}
	}
	
	IEnumerator SharkFin()
	{
		fins++;
		
		Transform fin = Instantiate(sharkFinPrefab) as Transform;
		fin.position += new Vector3(0, 0, Random.Range(-40f, 40f));
		// For example, a uniform scale of 1 becomes 0.7 to 1.3.
		fin.localScale += Random.Range(-0.3f, 0.3f) * Vector3.one;
		
		while (fin.position.x > -300)
			yield return 0;
		
		Destroy(fin.gameObject);
		fins--;
	}
	
	string accumulatedCheatInput;
	const int cheatInputMaxLength = 11;
	
	void Update()
	{
		HandleCheatInput();
	}
	
	void HandleCheatInput()
	{
		if (Input.inputString.Length > 0)
		{
			accumulatedCheatInput += Input.inputString;
			
			if (DidEnterCheat("sharkysnark"))
			{
				if (fins < 10)
				{
					crumb.Play();
					StartCoroutine("SharkFin");
				}
				else
					yayCrumb.Play();
			}
			
			// Keeping the last 11 characters lets a code typed across frames still match.
			if (accumulatedCheatInput.Length > cheatInputMaxLength)
				accumulatedCheatInput = accumulatedCheatInput.Substring(accumulatedCheatInput.Length - cheatInputMaxLength);
		}
	}
	
	bool DidEnterCheat(string cheatCode)
	{
		Match match = Regex.Match(accumulatedCheatInput, cheatCode);
		
		if (match.Success)
		{
			accumulatedCheatInput = "";
			return true;
		}
		
		return false;
	}
}
