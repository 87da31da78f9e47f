using UnityEngine;
using Garvevik;

public class DEBUG_KamTest : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The BGM fade is started before the kamcord scene loads.
	/// </summary>
	public void Click(){
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime (SoundPlayer.BgmFade.Out, Mathf.Epsilon, 0.0f);
        Application.LoadLevel("kamcord");
	}
}
