using UnityEngine;

public class DebugButton : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void OnClickDebugButton(){

		// Sets the clear count to 48, the value other screens test to unlock every stage and the
		// mode switch.
		SystemManagerSingleton.clearCount = 48;

	}



}
