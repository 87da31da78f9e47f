/*
 * Starts the battle track at scene start: track 1 on stage 7, track 0 on other stages, and track
 * 12 in the tutorial's Stage or TutorialA scenes.
 */
using UnityEngine;

public class BattleBGM : MonoBehaviour {


	void Start()
	{
		if(!SystemManagerSingleton.isTutorial)
		{
			if(SystemManagerSingleton.stageNo == 7)
			{
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(1,Mathf.Epsilon, -1, true);
			}
			else
			{
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(0,Mathf.Epsilon, -1, true);
			}
		}
		else
		{
			// Other tutorial scenes start no track.
			if(Application.loadedLevelName == "Stage")
			{
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(12,Mathf.Epsilon, -1, true);
			}
			else if(Application.loadedLevelName == "TutorialA")
			{
				SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(12,Mathf.Epsilon, -1, true);
			}
		}
	}
}
