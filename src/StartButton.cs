using UnityEngine;

public class StartButton : MonoBehaviour {

	static void Activate () {
		// SE 9 at 0.7 of its clip's own volume.
		SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(9, 0.7f);
	}
}
