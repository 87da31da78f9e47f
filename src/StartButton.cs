using UnityEngine;

public class StartButton : MonoBehaviour {

	static void Activate () {
		// The decide sound at 0.7 of its clip's own volume.
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE, 0.7f);
	}
}
