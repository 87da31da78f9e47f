using UnityEngine;

public class StoryBGM : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
		// Starts the story track at once, looping, at its clip volume.
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(5,Mathf.Epsilon, -1, true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
