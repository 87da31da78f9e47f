using UnityEngine;

public class TitleME : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Title music plays once and does not loop.
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(6,Mathf.Epsilon, -1, false);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
