using UnityEngine;

public class MenuBGM : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Epsilon fade time starts the menu track at once, at its source volume, looping.
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(2,Mathf.Epsilon, -1, true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
