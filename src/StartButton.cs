using UnityEngine;

public class StartButton : MonoBehaviour {

	static void Activate () {
		// SE 9 at 0.7, but PlaySE uses the clip's own source volume, so 0.7 has no effect.
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(9, 0.7f);
	}
}
