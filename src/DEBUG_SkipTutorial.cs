using UnityEngine;

using Garvevik;

public class DEBUG_SkipTutorial : MonoBehaviour {

    string nextScene; // 次のシーン

	// Use this for initialization
	void Awake ()
    {
        
	}

    void Start()
    {
       
    }
	
	// Update is called once per frame
	void Update ()
    {

	}

    /// <summary>
    /// Plays the decide sound, fades the BGM out over 0.4 s, and moves to StageSelect through the curtain.
    /// </summary>
    public void Click()
    {
        SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
		SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime (SoundPlayer.BgmFade.Out,0.4f,0.0f);
        SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene("StageSelect");
    }
}
