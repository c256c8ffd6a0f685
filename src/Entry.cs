using UnityEngine;

using TeltaNix.Manager;

public class Entry : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Starts the game by loading the Game1 scene through the loading screen.
		LoadingScreenSceneManager.LoadScene("Game1", "");
	}
}
