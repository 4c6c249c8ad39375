using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The host character. A scene puts it on the managers object, beside the game manager, sets
/// character to the character's Animation and fills containers, one per group of clips, named
/// "Welcome Late", "Welcome Morning", "Welcome Afternoon", "Welcome Evening", "New Game", "Hint",
/// "Prod", "Excellent Move", "Good Move", "Indifferent Move", "Bad Move", "Horrible Move", "Win",
/// "Silly" (played now and then while idle and silliesOn), "Custom" and the others a game names
/// ("Level Intro", "Start", "Break" ...). While one of a container's clips plays, its messages go
/// to this gameObject, each at its time in seconds from the clip's start: they are the game's
/// steps that follow the animation (e.g. "New Game": InitiateNewGame at 0, DoneNewGame at 2).
/// </summary>
public class CharacterManager : MonoBehaviour {

	public enum States {ready, welcome, newGame, hint, goodMove, badMove, excellentMove, indifferentMove, horribleMove, custom, invokingSilly}
	
	[Serializable]
	public class Container {
		public string name;
		public AnimationClip[] clips;
		public string[] messages = {};
		public float[] times = {};
	}
	
	public Animation character;
	public Container[] containers = {};
	public Range sillyDelay = new Range(20, 40);
	public bool silliesOn = true;
	
	States state = States.ready;
	Container playing;
	AnimationClip playingClip;
	float nextSilly;
	
	static CharacterManager s_Instance;
	
	public static CharacterManager instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
				if (s_Instance == null) {
					Debug.Log("Error: There needs to be exactly one CharacterManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	
	public States State {
		get { return state; }
	}
	
	public void PlayRandomWelcomeLate() { Play("Welcome Late", null, States.welcome, false); }
	public void PlayRandomWelcomeMorning() { Play("Welcome Morning", null, States.welcome, false); }
	public void PlayRandomWelcomeAfternoon() { Play("Welcome Afternoon", null, States.welcome, false); }
	public void PlayRandomWelcomeEvening() { Play("Welcome Evening", null, States.welcome, false); }
	public void PlayRandomNewGame() { Play("New Game", null, States.newGame, false); }
	public void PlayRandomHint() { Play("Hint", null, States.hint, false); }
	public void PlayRandomExcellentMove() { Play("Excellent Move", null, States.excellentMove, false); }
	public void PlayRandomGoodMove() { Play("Good Move", null, States.goodMove, false); }
	public void PlayRandomIndifferentMove() { Play("Indifferent Move", null, States.indifferentMove, false); }
	public void PlayRandomBadMove() { Play("Bad Move", null, States.badMove, false); }
	public void PlayRandomHorribleMove() { Play("Horrible Move", null, States.horribleMove, false); }
	public void PlayRandomAnimationUsingContainer(string name) { Play(name, null, States.custom, false); }
	void PlayRandomWin() { Play("Win", null, States.custom, false); }
	void PlayRandomBadMoveOverride() { Play("Bad Move", null, States.badMove, false); }
	
	// These wait their turn: they play only while the character is idle.
	public void PlayRandomProd() { Play("Prod", null, States.custom, true); }
	public void MadeGoodMove() { Play("Good Move", null, States.goodMove, true); }
	public void MadeBadMove() { Play("Bad Move", null, States.badMove, true); }
	public void PlayNamedAnimationOfNamedType(string type, string name) { Play(type, name, States.custom, true); }
	
	/// <summary>
	/// Plays the clip of the group named clipName, or a random one, cutting off what plays unless
	/// onlyIfIdle.
	/// </summary>
	void Play(string group, string clipName, States playState, bool onlyIfIdle) {
		if (onlyIfIdle && state != States.ready && state != States.invokingSilly) {
			return;
		}
		Container c = Find(group);
		if (c == null) {
			Debug.Log("Error: The character has no animations of type " + group + ".");
			return;
		}
		AnimationClip clip = c.clips[UnityEngine.Random.Range(0, c.clips.Length)];
		foreach (AnimationClip named in c.clips) {
			if (named.name == clipName) {
				clip = named;
			}
		}
		StopCoroutine("PlayClip");
		playing = c;
		playingClip = clip;
		state = playState;
		StartCoroutine("PlayClip");
	}
	
	IEnumerator PlayClip() {
		Container c = playing;
		AnimationClip clip = playingClip;
		character.clip = clip;
		character.Play();
		float passed = 0;
		for (int i = 0; i < c.messages.Length; i++) {
			yield return new WaitForSeconds(c.times[i] - passed);
			passed = c.times[i];
			gameObject.SendMessage(c.messages[i], SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForSeconds(clip.length - passed);
		state = States.ready;
	}
	
	Container Find(string group) {
		foreach (Container c in containers) {
			if (c.name == group) {
				return c;
			}
		}
		return null;
	}
	
	void Update() {
		if (state != States.ready || !silliesOn || nextSilly == 0) {
			nextSilly = Time.time + sillyDelay.random;
		} else if (Time.time > nextSilly && Find("Silly") != null) {
			Play("Silly", null, States.invokingSilly, false);
		}
	}
}
