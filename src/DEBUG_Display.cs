using UnityEngine;

public class DEBUG_Display : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Hides its own object at start, so it stays off until something turns it on again.
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
